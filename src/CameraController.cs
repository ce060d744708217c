/*
 * Moves and zooms an orthographic camera between its starting view and a close view of the player,
 * and fades a radar at the player's position. While the player presses outside the pause button
 * with gameplay enabled, the camera follows the player. Five seconds after the press is released,
 * the camera eases back to the start view and the radar fades in. After SetEnded the camera stays
 * on the player.
 */
using UnityEngine;
using System.Collections;

public class CameraController : MonoBehaviour
{
    private GameObject player;
    private GameObject blackHole;
    private TouchPlayerController playerController;
    private Camera cam;

    private bool active = false;

    private bool ended = false;
    private bool isDeactivating = false;

    private Vector3 startPos;

    private float idleZoom;

    public float lerpSpeed = 3;

    [SerializeField]
    private Animator radarAnim;
    [SerializeField]
    private GameObject radar;

    public Vector3 offset;
    public float zoomSize;

    private void Awake()
    {
        cam = GetComponent<Camera>();
        // The position and zoom from the scene are kept as the zoomed-out target.
        startPos = transform.position;
        idleZoom = cam.orthographicSize;
    }

    private void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        playerController = player.GetComponent<TouchPlayerController>();
        blackHole = GameObject.Find("Black Hole");
    }

    private void FixedUpdate()
    {
        if (ended)
        {
            StopAllCoroutines();

            DeactivateRadar();

            ZoomToPlayer();
        }
        else if (player)
        {
            if ((Input.touchCount > 0 || Input.GetMouseButton(0)) && LevelUIController.instance.IsGameplayEnabled && !GameplayMenuController.instance.IsMouseOnPauseButton())
            {
                // A press cancels any pending Deactivate, so presses less than five seconds apart
                // keep the camera on the player.
                StopAllCoroutines();
                DeactivateRadar();
                isDeactivating = false;
                active = true;
            }
            else if (active && !isDeactivating && playerController.Fuel > 0)
            {
                StartCoroutine(Deactivate());
            }

            if (!active)
            {
                ZoomOut();
            }
            else
            {
                ZoomToPlayer();
            }
        }
        // The radar follows the player on every step, also after the level has ended.
        SetRadarPosition();
    }

    private void ZoomOut()
    {
        // The Lerp factor is lerpSpeed × deltaTime × timeScale. With 3 and 0.02, each step covers
        // 6% of the remaining gap, so the motion slows as it nears the target.
        transform.position = Vector3.Lerp(transform.position, startPos, (lerpSpeed * Time.deltaTime * Time.timeScale));
        cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, idleZoom, lerpSpeed * Time.deltaTime * Time.timeScale);
    }

    private void ActivateRadar()
    {
        radarAnim.Play("FadeIn");
    }

    private void DeactivateRadar()
    {
        radarAnim.Play("FadeOut");
    }

    private void SetRadarPosition()
    {
        radar.transform.position = player.transform.position;
    }

    private void ZoomToPlayer()
    {
        Vector3 targetPos = new Vector3(player.transform.position.x, player.transform.position.y, transform.position.z) + offset;
        transform.position = Vector3.Lerp(transform.position, targetPos, (lerpSpeed * Time.deltaTime * Time.timeScale));

        cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, zoomSize, lerpSpeed * Time.deltaTime * Time.timeScale);
    }

    private IEnumerator Deactivate()
    {
        isDeactivating = true;
        yield return new WaitForSeconds(5);
        ActivateRadar();
        active = false;
        isDeactivating = false;
    }

    public void SetEnded()
    {
        ended = true;
    }
}
