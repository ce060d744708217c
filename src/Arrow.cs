/*
 * Points an on-screen arrow toward the black hole while the black hole is off screen. Each frame
 * the arrow is hidden when the black hole's renderer is visible. Otherwise the arrow is aimed
 * along the direction from the player to the black hole and placed at the screen border in the
 * black hole's direction.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
    private GameObject blackHole;
    private GameObject player;

    private Renderer targetRend;

    private SpriteRenderer arrow;

    private void Start()
    {
        player = GameObject.Find("Player");
        blackHole = GameObject.Find("Black Hole");

        targetRend = blackHole.GetComponent<Renderer>();

        arrow = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        if (!targetRend.isVisible)
        {
            SetVisibility(true);
            SetRotation();
            SetPosition();
        }
        else
        {
            SetVisibility(false);
        }
    }

    private void SetVisibility(bool flag)
    {
        float a = flag ? 1 : 0;
        // Only the alpha changes, so the object stays active and Update keeps checking visibility.
        arrow.color = new Color(1f, 1f, 1f, a);
    }

    private void SetRotation()
    {
        // The sprite's up axis is turned toward the black hole, and a Lerp factor of 1 applies the
        // target rotation outright.
        Quaternion targetRotation = Quaternion.LookRotation(Vector3.forward, blackHole.transform.position - player.transform.position);

        transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, 1);
    }

    private void SetPosition()
    {
        Vector2 pos = Camera.main.WorldToViewportPoint(blackHole.transform.position);
        Vector2 screenCenter = new Vector2(pos.x - 0.5f, pos.y - 0.5f) * 2f;
        float maxBounds = Mathf.Max(Mathf.Abs(screenCenter.x), Mathf.Abs(screenCenter.y));
        // The offset from the screen centre is scaled so that its larger axis becomes 0.5, which
        // puts the point on the border. A black hole at viewport (1.5, 0.5) gives (2, 0) and is
        // divided by 4 to get (0.5, 0). It is then shifted to (1, 0.5) and clamped to x 0.99, just
        // inside the right edge.
        screenCenter /= (maxBounds * 2f);
        screenCenter += new Vector2(0.5f, 0.5f);

        screenCenter.x = Mathf.Clamp(screenCenter.x, 0.01f, 0.99f);
        screenCenter.y = Mathf.Clamp(screenCenter.y, 0.01f, 0.99f);

        Vector3 arrowPos = Camera.main.ViewportToWorldPoint(new Vector3(screenCenter.x, screenCenter.y));
        // The arrow keeps its own depth instead of taking the z that comes back from the viewport
        // conversion.
        arrowPos.z = transform.position.z;
        transform.position = arrowPos;
    }
}
