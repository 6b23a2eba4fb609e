/*
 * Extends the basic drag lerper so that when the pointed object changes, the next dragged move can
 * skip interpolation. OnPointedObjectChanged raises a one-shot flag when interpolateBetweenObjects
 * is off, and the first dragged call with a non-null target consumes it. Without physics that call
 * jumps straight to the target; with physics it aims at the current position, so the returned
 * change cancels the current velocity for that step. Both overrides return null for a null target,
 * so nothing moves.
 */
namespace ZenvoRix
{
    using UnityEngine;

    [System.Serializable]
    public class DPMultiSurfacesDragObjectLerper : DPBasicDragObjectLerper
    {
        public bool interpolateBetweenObjects = true;

        private bool moveInstantlyToTargetPos;


        public DPMultiSurfacesDragObjectLerper()
        {
        }

        public override void Init()
        {
            base.Init();
        }

        public override void Destroy()
        {
            base.Destroy();
        }

        public override Vector3? MoveOnUpdateWithoutPhysicsWhenDragged(Vector3 currentPos,
                                                                       Vector3? targetPos,
                                                                       bool isOnSurface)
        {
            if (targetPos != null)
            {
                // The jump skips the base call, so this move is neither added to the averaging
                // window nor stored as lastProgress.
                if (this.moveInstantlyToTargetPos)
                {
                    this.moveInstantlyToTargetPos = false;
                    return (Vector3)targetPos;
                }
                else
                {
                    return base.MoveOnUpdateWithoutPhysicsWhenDragged(currentPos, targetPos, isOnSurface);
                }
            }
            return null;
        }

        public override Vector3? MoveOnFixedUpdateWithPhysicsWhenDragged(Vector3 currentPos,
                                                                         Vector3? targetPos,
                                                                         bool isOnSurface,
                                                                         Vector3 currentVelocity)
        {
            if (targetPos != null)
            {
                if (this.moveInstantlyToTargetPos)
                {
                    this.moveInstantlyToTargetPos = false;
                    // Targeting the current position makes the desired velocity zero, so the base
                    // returns the negated current velocity and the object stops for this step.
                    targetPos = currentPos;
                }
                return base.MoveOnFixedUpdateWithPhysicsWhenDragged(currentPos, targetPos, isOnSurface, currentVelocity);
            }
            return null;
        }

        public void OnPointedObjectChanged()
        {
            if (this.interpolateBetweenObjects == false)
            {
                this.moveInstantlyToTargetPos = true;
            }
        }
    }
}
