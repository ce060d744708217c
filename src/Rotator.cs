/*
 * Turns its object about the z axis every physics step, either steadily one way or swinging back
 * and forth within angle degrees of zero.
 */
using UnityEngine;

public class Rotator : MonoBehaviour {

    public enum Direction{Clockwise = 0, CounterClockwise = 1, BackAndForth = 2};

    public Direction direction;
    public float speed;
    public float angle;

    private float dir;

	// Use this for initialization
	void Start () {
        // Clockwise turns toward negative z, and the other two modes start turning positively.
        dir = direction == Direction.Clockwise ? -1 : 1;
	}
	
	void FixedUpdate () {
        float step = 0f;
        if(direction != Direction.BackAndForth)
        {
            step = speed * Time.fixedDeltaTime * Time.timeScale;
        }
        else
        {
            step = speed * Time.fixedDeltaTime * Time.timeScale;
            float curr = transform.eulerAngles.z + step * dir;
            // Euler z runs from 0 to 360, so with angle 30 the band from 30 to 330 is out of
            // range. The direction flips before Rotate, so this step already moves back.
            if (dir == 1 && curr > angle && curr < 360-angle)
            {
                dir = -1;
            }
            else if(dir == -1 && curr < 360 - angle && curr > angle)
            {
                dir = 1;
            }
        }

        transform.Rotate(new Vector3(0f, 0f, step * dir));
	}
}
