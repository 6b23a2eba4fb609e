/*
 * Pools AudioSource clones of one prefab, creating poolSize of them up front under a parent;
 * GetInstance hands them out, Recycle takes them back, and Sound keeps a source together with the
 * pool it came from.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ZenvoRix
{

    public class Sound
    {
        public SoundInfo soundInfo;
        public AudioSource audioSource;
        public AudioSourcePool audioSourcePool;

        public Sound(SoundInfo soundinfo, AudioSource audioSource, AudioSourcePool audioSourcePool)
        {
            soundInfo = soundinfo;
            this.audioSource = audioSource;
            this.audioSourcePool = audioSourcePool;
        }

        /// <summary>
        /// Hands the source back to its owning pool, which destroys its GameObject if that pool is
        /// already full.
        /// </summary>
        public void RecycleAudioSource()
        {
            audioSourcePool.Recycle(audioSource);
        }
    }


    public class AudioSourcePool
    {
        private AudioSource prefab;
        private List<AudioSource> pool;
        private int size;
        private Transform parent;

        public AudioSourcePool(AudioSource targetPrefab, int poolSize, Transform parent)
        {
            prefab = targetPrefab;
            size = poolSize;
            this.parent = parent;
            pool = new List<AudioSource>();
            for(int i = 0; i < size; i++)
            {
                AudioSource newAudioSrc = MonoBehaviour.Instantiate(prefab);
                newAudioSrc.transform.parent = parent;
                pool.Add(newAudioSrc);
            }
        }

        public AudioSource GetInstance()
        {
            // Taking from the front while Recycle appends at the back reuses the oldest idle
            // source first; an empty pool instantiates a new one.
            if (pool.Count > 0)
            {
                AudioSource inst = pool[0];
                pool.RemoveAt(0);
                return inst;
            }
            AudioSource newInst = MonoBehaviour.Instantiate(prefab);
            newInst.transform.parent = parent;
            return newInst;
        }

        public void Recycle(AudioSource audioSrc)
        {
            // size caps only the idle list, not how many sources exist; with size 4 and 4 idle, a
            // fifth returned source is destroyed.
            if (pool.Count < size)
            {
                pool.Add(audioSrc);
            }
            else
            {
                Object.Destroy(audioSrc.gameObject);
            }
        }
    }
}
