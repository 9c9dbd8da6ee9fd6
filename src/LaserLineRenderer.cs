/*
 * Stretches a LineRenderer on this GameObject from this object's position to EndPoint, redrawn
 * every frame so the line follows both as they move.
 */
using UnityEngine;

public class LaserLineRenderer : MonoBehaviour
{
    public Transform EndPoint;

    private LineRenderer lr;

    public LineRenderer Lr
    {
        get
        {
            return lr;
        }
    }

    void Awake()
    {
        // Cached in Awake so Start's first DrawLaser already has it.
        lr = GetComponent<LineRenderer>();
    }



    void Start()
    { 
        DrawLaser();
    }

    // Update is called once per frame
    void Update()
    {
        DrawLaser();
    }

    private void DrawLaser()
    {
       
        // Index 0 is the line's start and index 1 its end.
        Lr.SetPosition(0, transform.position);
       
        Lr.SetPosition(1, EndPoint.position);
    }

}
