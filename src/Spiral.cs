/*
 * Produces successive points on a rectangular spiral around a center, and each horizontal step is
 * three times as long as a vertical one. The walk state lives in the fields and carries over
 * between GetNextPoint calls until Reset returns it to the center. Run lengths go 1, 1, 2, 2, 3, 3
 * and so on as the walk turns right, -Y, left, then +Y.
 */
using Microsoft.Xna.Framework;

namespace EvveRel
{
    /// <summary>
    /// Generate positions in spiral starting at the center point in anticlockwise direction.
    /// </summary>
    public class Spiral
    {
        private Vector2 centerOfSpiral;
        private Vector2 movingPoint;
        /// <summary>
        /// Steps still to take in the current direction before turning.
        /// </summary>
        private int currentDirectionLeft;
        /// <summary>
        /// Run length per direction; an entry grows by 2 whenever a run in that direction ends.
        /// </summary>
        private int[] directionCount;
        private Vector2[] movementVector;
        private int directionIndex;

        public Spiral( ref Vector2 centerOfSpiral, float growthRate )
        {
            this.movementVector = new Vector2[] { 
                    new Vector2( 3.0f * growthRate, 0.0f * growthRate ), // move to right
                    new Vector2( 0.0f * growthRate, -1.0f * growthRate ), // move below
                    new Vector2( -3.0f * growthRate, 0.0f * growthRate ),// move to left 
                    new Vector2( 0.0f * growthRate, 1.0f * growthRate )  // move to above
                };
            
            Reset( centerOfSpiral );
        }

        public void Reset()
        {
            Reset( this.centerOfSpiral );
        }

        public void Reset( Vector2 centerOfSpiral )
        {
            this.centerOfSpiral = centerOfSpiral;
            this.movingPoint = centerOfSpiral;
            this.directionCount = new int[] { 1, 1, 2, 0 };
            // Index 3 with no steps left makes the first step bump the +Y count to 2 and wrap to
            // index 0, so the walk opens with one step right.
            this.directionIndex = 3;
            this.currentDirectionLeft = 0;
        }

        public Vector2 GetNextPoint( int iteration )
        {
            Vector2 nextPoint = new Vector2();
            
            // Each pass takes one step, and the result is the position before the last step, so
            // the first call with 1 returns the center. With 0 it returns (0,0) and leaves the
            // state unchanged.
            for ( int i = 0; i < iteration; i++ )
            {
                if ( this.currentDirectionLeft == 0 )
                {
                    this.directionCount[ this.directionIndex ] += 2;

                    this.directionIndex++;
                    if ( this.directionIndex == 4 )
                    {
                        this.directionIndex = 0;
                    }

                    this.currentDirectionLeft = this.directionCount[ this.directionIndex ];
                }

                this.currentDirectionLeft--;

                nextPoint.X = this.movingPoint.X;
                nextPoint.Y = this.movingPoint.Y;
                this.movingPoint.X = this.movingPoint.X + this.movementVector[ this.directionIndex ].X;
                this.movingPoint.Y = this.movingPoint.Y + this.movementVector[ this.directionIndex ].Y;
                
            }

            return nextPoint;
        }
    }
}
