// Stand-in for the A* Pathfinding Project: a Seeker that answers every path request at once with the
// straight line from the start to the end (there is no graph and no obstacle is avoided), through
// the request's callback and the seeker's pathCallback.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public delegate void OnPathDelegate(Path p);

    public abstract class Path
    {
        public NNConstraint nnConstraint;
        public List<Vector3> vectorPath = new List<Vector3>();
        public bool error { get; protected set; }
        public string errorLog { get; protected set; } = "";
        internal OnPathDelegate callback;

        internal abstract void Compute();
    }

    public class ABPath : Path
    {
        public Vector3 startPoint, endPoint;

        public static ABPath Construct(Vector3 start, Vector3 end, OnPathDelegate callback = null)
        {
            return new ABPath { startPoint = start, endPoint = end, callback = callback };
        }

        internal override void Compute()
        {
            vectorPath = new List<Vector3> { startPoint, endPoint };
        }
    }

    public class NNConstraint
    {
        public static NNConstraint None { get; } = new NNConstraint();
    }

    public class Seeker : MonoBehaviour
    {
        public OnPathDelegate pathCallback;

        public Path StartPath(Path p, OnPathDelegate callback = null, int graphMask = -1)
        {
            p.Compute();
            (callback ?? p.callback)?.Invoke(p);
            pathCallback?.Invoke(p);
            return p;
        }
    }
}
