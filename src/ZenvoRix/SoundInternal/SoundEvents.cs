/*
 * Support types for sound events: a counter that hands out integer IDs and a fixed-capacity pool
 * of reusable SoundEvent objects.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ZenvoRix.SoundInternal {
    public class SoundEventIDGenerator
    {
		private int curInUseNumber;

        public SoundEventIDGenerator()
        {
			curInUseNumber = 0;
        }

		public int GetID()
		{
			// IDs start at 1; after int.MaxValue - 1 the increment reaches int.MaxValue, which
			// resets the counter and returns 0.
			++curInUseNumber;
			if(curInUseNumber >= int.MaxValue)
			{
				curInUseNumber = 0;
				Debug.LogError("Current in use id is out of range, force to start at 0!");
			}
			return curInUseNumber;
		}

    }

    public class SoundEventPool
    {
        private List<SoundEvent> pool;
        private int size;

        public SoundEventPool(int poolSize)
        {
            size = poolSize;
            pool = new List<SoundEvent>();
            for (int i = 0; i < size; i++)
            {
                pool.Add(new SoundEvent());
            }
        }

        public SoundEvent GetInstance()
        {
            if (pool.Count > 0)
            {
                SoundEvent inst = pool[0];
                pool.RemoveAt(0);
                return inst;
            }
            return new SoundEvent();
        }

        public void Recycle(SoundEvent soundEvent)
        {
            // Once size idle events are held, further recycled events are not kept; GetInstance
            // then creates new ones when the pool runs empty.
            if (pool.Count < size)
            {
                pool.Add(soundEvent);
            }
        }
    }
}
