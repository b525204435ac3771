/*
 * Turns the transform about the negative Z axis at speed degrees per second.
 */
using Framework;

using UnityEngine;

public class Spin : MonoBase
{
    public float speed = 5f;
    protected override bool IsUpdate => true;

    public override void OnUpdate()
    {
        base.OnUpdate();
        transform.Rotate(-Vector3.forward, speed * Time.deltaTime);
    }
}
