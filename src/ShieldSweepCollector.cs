using UnityEngine;

sealed class ShieldSweepCollector
{
    /// <summary>
    /// Steps through the source body's grid along the sweep and writes up to results.Length hit
    /// cells; returns how many were written.
    /// </summary>
    public static int SweepHits(SweepRequest request, HitResult[] results)
    {
        // Works in the body's local space so the grid stays aligned with the body.
        Quaternion inverseRotation = Quaternion.Inverse(request.GetSourceBody().rotation);
        Vector3 localOrigin = inverseRotation * (request.GetOrigin() - request.GetSourceBody().position);
        Vector3 gridOrigin = SweepMath.ToGridScale(localOrigin, request.GetTargetType());
        Vector3 localDirection = inverseRotation * request.GetSweepDirection();

        // Only the length left after the distance from sweep start to origin is swept, in 0.4-cell
        // steps, capped at 255; e.g. 10 grid units gives 25 steps.
        float steps = SweepMath.ToGridScale(request.GetSweepLength() - Vector3.Distance(request.GetSweepStart(), request.GetOrigin()), request.GetTargetType());
        steps /= 0.4f;
        steps = Mathf.Min(steps, 255f);

        Vector3 step = Vector3.one;
        if (localDirection.sqrMagnitude > 1e-05f)
        {
            // Scaling by the largest component makes the longest axis move one cell per unit step.
            step = localDirection / Mathf.Max(Mathf.Max(Mathf.Abs(localDirection.x), Mathf.Abs(localDirection.y)), Mathf.Abs(localDirection.z));
        }

        // Starts one full step behind the origin so the origin's own cell is checked.
        Vector3 position = gridOrigin - step;
        step *= 0.4f;

        int hitCount = 0;
        for (int i = 0; i <= steps && hitCount < results.Length; position += step, i++)
        {
            Int3 cell = new Int3(Mathf.FloorToInt(position.x), Mathf.FloorToInt(position.y), Mathf.FloorToInt(position.z));
            // Cells are clamped into the 0..255 grid, so off-grid positions read edge cells.
            cell.x = Mathf.Clamp(cell.x, 0, 255);
            cell.y = Mathf.Clamp(cell.y, 0, 255);
            cell.z = Mathf.Clamp(cell.z, 0, 255);

            GridCell gridCell = request.GetGrid().GetCubeData(cell);
            if (gridCell != null && !gridCell.GetItem().IsEmpty())
            {
                Byte3? excludedTint = request.GetExcludedTint();
                if (excludedTint.HasValue && excludedTint.Value == gridCell.GetItem().tint)
                {
                    // Cells of the excluded tint are skipped and not counted.
                    continue;
                }

                results[hitCount].hitData.Cell = (Byte3)cell;
                hitCount++;
            }
        }
        return hitCount;
    }

    internal sealed class SweepRequest
    {
        Vector3 _origin;
        Vector3 _sweepStart;
        Vector3 _sweepDirection;
        float _sweepLength;
        CollisionGrid _grid;
        Rigidbody _sourceBody;
        TargetType _targetType;
        Byte3? _excludedTint;

        public void SetOrigin(Vector3 origin)
        {
            _origin = origin;
        }

        public Vector3 GetOrigin()
        {
            return _origin;
        }

        void SetSweepStart(Vector3 sweepStart)
        {
            _sweepStart = sweepStart;
        }

        public Vector3 GetSweepStart()
        {
            return _sweepStart;
        }

        void SetSweepDirection(Vector3 sweepDirection)
        {
            _sweepDirection = sweepDirection;
        }

        public Vector3 GetSweepDirection()
        {
            return _sweepDirection;
        }

        void SetSweepLength(float sweepLength)
        {
            _sweepLength = sweepLength;
        }

        public float GetSweepLength()
        {
            return _sweepLength;
        }

        void SetGrid(CollisionGrid grid)
        {
            _grid = grid;
        }

        public CollisionGrid GetGrid()
        {
            return _grid;
        }

        void SetSourceBody(Rigidbody sourceBody)
        {
            _sourceBody = sourceBody;
        }

        public Rigidbody GetSourceBody()
        {
            return _sourceBody;
        }

        void SetTargetType(TargetType targetType)
        {
            _targetType = targetType;
        }

        public TargetType GetTargetType()
        {
            return _targetType;
        }

        void SetExcludedTint(Byte3? excludedTint)
        {
            _excludedTint = excludedTint;
        }

        public Byte3? GetExcludedTint()
        {
            return _excludedTint;
        }

        public void Initialize(Vector3 origin, Rigidbody sourceBody, Vector3 sweepStart, Vector3 sweepDirection, float sweepLength, CollisionGrid grid, TargetType targetType, Byte3? excludedTint)
        {
            SetOrigin(origin);
            SetSweepStart(sweepStart);
            SetSweepDirection(sweepDirection);
            SetSweepLength(sweepLength);
            SetGrid(grid);
            SetSourceBody(sourceBody);
            SetTargetType(targetType);
            SetExcludedTint(excludedTint);
        }
    }

    internal struct HitData
    {
        public Byte3 Cell;
    }
}
