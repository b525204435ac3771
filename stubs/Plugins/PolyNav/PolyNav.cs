// Stands in for PolyNav (PolyNav2D, PolyNavAgent): an agent walks straight to its destination at its speed, frame by frame.
using System;
using UnityEngine;

public class PolyNav2D : MonoBehaviour
{
}

public class PolyNavAgent : MonoBehaviour
{
    public PolyNav2D map;
    public float maxSpeed = 2f;

    private Vector2 goal;
    private Action<bool> reachedCallback;

    public event Action OnDestinationReached;

    public bool hasPath { get; private set; }

    public Vector2 movingDirection
    {
        get { return hasPath ? (goal - (Vector2)transform.position).normalized : Vector2.zero; }
    }

    /// <summary>
    /// Walks to goal; on arrival calls callback(true) and raises OnDestinationReached.
    /// A new destination or Stop drops the callback of the previous one.
    /// </summary>
    public bool SetDestination(Vector2 goal, Action<bool> callback = null)
    {
        this.goal = goal;
        reachedCallback = callback;
        hasPath = true;
        return true;
    }

    public void Stop()
    {
        hasPath = false;
        reachedCallback = null;
    }

    private void Update()
    {
        if (!hasPath)
        {
            return;
        }
        Vector3 position = transform.position;
        Vector2 next = Vector2.MoveTowards(position, goal, maxSpeed * Time.deltaTime);
        transform.position = new Vector3(next.x, next.y, position.z);
        if (next != goal)
        {
            return;
        }
        hasPath = false;
        Action<bool> callback = reachedCallback;
        reachedCallback = null;
        callback?.Invoke(true);
        OnDestinationReached?.Invoke();
    }
}
