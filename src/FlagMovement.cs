/*
 * Slides the object at a constant speed between the start and end transforms; MoveUp or MoveDown
 * records the endpoints, the clock and the distance, and Update interpolates each frame until
 * arrival.
 */
using UnityEngine;

public class FlagMovement : MonoBehaviour {


    public Transform start;
    public Transform end;
    public float speed = 1.0f;
    private Transform p1, p2;
   

    private float smooth;
    private float startTime;
    private float journeyLength;

    public bool lerp;

    void Start()
    {
        
    }
    void Update()
    {
        if (GamePlay.paused)
            return;
        if (this.lerp)
        {
            float distCovered = (Time.time - startTime) * speed;
            // Distance covered divided by total length gives progress, e.g. speed 1 and length 4
            // give 0.5 after two seconds.
            float fracJourney = distCovered / journeyLength;
            transform.position = Vector3.Lerp(p1.position, p2.position, fracJourney);

            // Within 0.1 units it snaps to the target and clears lerp, so Update idles until the
            // next move.
            if (Vector3.Distance(transform.position, p2.position) < 0.1f)
            {
                this.lerp = false;
                transform.position = p2.position;
            }
        }
    }

    public void MoveUp()
    {

        p1 = start;
        p2 = end;

        startTime = Time.time;

        journeyLength = Vector3.Distance(p1.position, p2.position);

        this.lerp = true;
        
    }
    public void MoveDown()
    {
        // Endpoints are swapped, so this runs from end back to start.
        p1 = end;
        p2 = start;

        startTime = Time.time;

        journeyLength = Vector3.Distance(p1.position, p2.position);

        this.lerp = true;
       
    }
}
