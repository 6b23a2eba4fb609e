/*
 * Computes how a dragged object moves toward a target point, either as a new position for direct
 * transform moves or as a velocity change for a rigidbody. While dragging without physics, each
 * call records the length of the previous step in a rolling window and returns a step that cannot
 * pass the target. That last step is kept and, after release, replayed as a shrinking glide.
 * OnEndDrag caps the glide by the window's average step and by maxSpeedOnRelease, and OnClamping
 * cancels it. Init must run before the dragging and release methods, because they use the queue it
 * creates; the variants that return null stand for ticks on which nothing is applied.
 */
namespace ZenvoRix
{
    using System.Collections.Generic;
    using UnityEngine;

    [System.Serializable]
    public class DPBasicDragObjectLerper
    {
        [HideInInspector]
        public bool constantSpeed = false;
        [HideInInspector]
        public bool usePhysics = false;

        [HideInInspector]
        public float dragSpeed = 10;
        [HideInInspector]
        public float maxSpeedOnRelease = 1;
        [Range(0, 1)]
        [HideInInspector]
        public float reduceSpeedAfterReleaseFactor = 0.1f;
        [HideInInspector]
        public float speedToSurface = 99;
        /// <summary>
        /// Number of recent step lengths averaged when the drag ends; also used as the starting
        /// capacity of the queue in Init.
        /// </summary>
        [HideInInspector]
        public int dragAverageFramesWindow = 10;

        /// <summary>
        /// Lengths of recent non-physics steps, oldest first, trimmed to dragAverageFramesWindow on
        /// every dragged update.
        /// </summary>
        protected Queue<float> draggingProgressAverages;

        /// <summary>
        /// Last step applied while dragging; after release it is reused as the per-call glide
        /// offset and decays each call.
        /// </summary>
        protected Vector3 lastProgress = Vector3.zero;


        public DPBasicDragObjectLerper()
        {
        }

        public virtual void Init()
        {
            this.draggingProgressAverages = new Queue<float>(this.dragAverageFramesWindow);
        }

        public virtual void Destroy()
        {
        }

        public virtual Vector3? MoveOnUpdateWithoutPhysicsWhenDragged(Vector3 currentPos, Vector3? targetPos, bool isOnSurface)
        {
            // A null target gives a zero vector, whose normalized form is also zero, so the object
            // does not move that call.
            var vectorToTarget = targetPos != null ? (Vector3)targetPos - currentPos : Vector3.zero;

            // The previous step is recorded before the new one is computed, so the window lags one
            // call behind the motion.
            this.draggingProgressAverages.Enqueue(this.lastProgress.magnitude);


            // A loop rather than a single Dequeue keeps the queue within the window even if
            // dragAverageFramesWindow is lowered at runtime.
            while (this.draggingProgressAverages.Count > this.dragAverageFramesWindow)
            {
                this.draggingProgressAverages.Dequeue();
            }

            return this.InterpolateWithNoPhysicsWhenDragged(currentPos, vectorToTarget, isOnSurface);
        }

        public Vector3? MoveOnUpdateWithoutPhysicsWhenNotDragged(Vector3 currentPosition)
        {
            return this.InterpolateWithNoPhysicsWhenNotDragged(currentPosition);
        }

        public Vector3? MoveOnFixedUpdateWithoutPhysicsWhenNotDragged()
        {
            return null;
        }

        public Vector3? MoveOnFixedUpdateWithoutPhysicsWhenDragged(Vector3? targetPos)
        {
            return null;
        }

        protected virtual Vector3 InterpolateWithNoPhysicsWhenDragged(Vector3 currentPos,
                                                                      Vector3 vectorToTarget,
                                                                      bool isOnSurface)
        {
            var nextStepVector = Vector3.zero;
            if (isOnSurface == false)
            {
                // Off the surface the step ignores distance and uses speedToSurface, e.g. 0.02 ×
                // 99 = 1.98 per call; the clamp below stops it at the target.
                nextStepVector = Time.fixedDeltaTime * vectorToTarget.normalized * speedToSurface;
            }
            else
            {
                if (this.constantSpeed)
                {
                    // Within 0.01 of the target the object snaps onto it; this early return skips
                    // the clamp and leaves lastProgress unchanged.
                    if (vectorToTarget.magnitude > 0.01f)
                    {
                        // Step does not depend on distance, e.g. fixedDeltaTime 0.02 and dragSpeed
                        // 10 give a step of 0.2.
                        nextStepVector = Time.fixedDeltaTime * vectorToTarget.normalized * dragSpeed;
                    }
                    else
                    {
                        return currentPos + vectorToTarget;
                    }
                }
                else
                {
                    // The step is a fixed fraction of the remaining distance, fixedDeltaTime ×
                    // dragSpeed: with 0.02 and 10 that is 0.2, so a distance of 2 gives 0.4 and
                    // the object slows as it closes in.
                    nextStepVector = Time.fixedDeltaTime * vectorToTarget.normalized * dragSpeed * vectorToTarget.magnitude;
                        //dynamic (lerped) speed depending on target magnitude
                }
            }

            // Keeps the object from passing the target when the computed step is longer than the
            // remaining distance.
            nextStepVector = this.ClampNextStepVector(nextStepVector, vectorToTarget);

            this.lastProgress = nextStepVector;

            return currentPos + nextStepVector;
        }

        #region FIX UPDATE PHYSICS

        public virtual Vector3? MoveOnUpdateWithPhysicsWhenDragged(Vector3? targetPos)
        {
            return null;
        }

        public virtual Vector3? MoveOnUpdateWithPhysicsWhenNotDragged()
        {
            return null;
        }

        public virtual Vector3? MoveOnFixedUpdateWithPhysicsWhenDragged(Vector3 currentPos,
                                                                        Vector3? targetPos,
                                                                        bool isOnSurface,
                                                                        Vector3 currentVelocity)
        {
            var vectorToTarget = (Vector3)targetPos - currentPos;
            return this.InterpolateWithPhysicsWhenDragged(vectorToTarget, isOnSurface, currentVelocity);
        }

        public Vector3? MoveOnFixedUpdateWithPhysicsWhenNotDragged(Vector3 currentVelocity)
        {
            return this.InterpolateWithPhysicsWhenNotDragged(currentVelocity);
        }

        protected virtual Vector3? InterpolateWithPhysicsWhenDragged(Vector3 distanceToTarget,
                                                                     bool isOnSurface,
                                                                     Vector3 currentVelocity)
        {
            var speed = isOnSurface ? this.dragSpeed : this.speedToSurface;

            // Normalized direction times magnitude is the distance vector itself, so the velocity
            // is distance × fixedDeltaTime × speed × 10; with 0.02 and speed 10 that is 2 per unit
            // of distance.
            var velocityToGo = distanceToTarget.normalized * Time.fixedDeltaTime * speed * distanceToTarget.magnitude * 10;
            // Returning the difference means that adding it as a velocity change sets the velocity
            // to exactly velocityToGo.
            return velocityToGo - currentVelocity;
        }

        protected virtual Vector3? InterpolateWithPhysicsWhenNotDragged(Vector3 currentVelocity)
        {
            // Added as a velocity change, this removes reduceSpeedAfterReleaseFactor of the
            // velocity each fixed step; 0.1 keeps 90%.
            return -currentVelocity * this.reduceSpeedAfterReleaseFactor;
        }

        #endregion

        private Vector3 ClampNextStepVector(Vector3 nextStepVector, Vector3 vectorToTarget)
        {
            // Compares lengths only; the caller's step points the same way as vectorToTarget, so
            // the full vector is the longest step allowed.
            if (nextStepVector.magnitude > vectorToTarget.magnitude)
            {
                return vectorToTarget;
            }
            return nextStepVector;
        }

        protected virtual Vector3? InterpolateWithNoPhysicsWhenNotDragged(Vector3 currentPosition)
        {
            // The glide is multiplied by 1 − factor/2 each call: 0.1 gives 0.95, 0 keeps a
            // constant glide and 1 halves it.
            this.lastProgress *= 0.5f + 0.5f*(1f - this.reduceSpeedAfterReleaseFactor);
            return currentPosition + this.lastProgress;
        }


        public void OnEndDrag(DPTouch releasedTouch)
        {
            // Example: recorded steps 0.1 and 0.3 average 0.2, so a last step of 0.3 is cut to
            // 0.2, and then to maxSpeedOnRelease if that is lower. With an empty window only the
            // second cap applies.
            float averageSpeed = 0;
            if (this.draggingProgressAverages.Count > 0)
            {
                foreach (var frameDraggingSpeed in this.draggingProgressAverages)
                {
                    averageSpeed += frameDraggingSpeed;
                }

                averageSpeed /= this.draggingProgressAverages.Count;

                this.lastProgress = Vector3.ClampMagnitude(this.lastProgress, averageSpeed);
            }

            if (this.lastProgress.magnitude > this.maxSpeedOnRelease)
            {
                this.lastProgress = Vector3.ClampMagnitude(this.lastProgress, this.maxSpeedOnRelease);
            }

            // Clearing lets the next drag average only its own steps.
            this.draggingProgressAverages.Clear();
        }

        public void OnClamping()
        {
            // Zeroing the step stops the release glide so the object does not keep drifting after
            // being clamped.
            this.lastProgress = Vector3.zero;

            this.draggingProgressAverages.Clear();
        }
    }
}
