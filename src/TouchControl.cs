/*
 * Steers a player transform toward the latest touch while Player.playerDead is false, and acts
 * only when the touch point has a negative world x. Each frame the touches are turned into a world
 * point p. The player then steps at speed units per second along y until it is within a tolerance
 * of p. Along x it steps toward a target 2.75 to the right of p, with limits on how far it may
 * travel. Afterwards z is set from y.
 */
using UnityEngine;

public class TouchControl : MonoBehaviour
{
    Vector3 p;
    public Transform player;

    RaycastHit hit;
    bool movement;
    bool yMovement;
    bool xMovement;

    public static float speed;
    private void Start()
    {
        movement = false;
        yMovement = true;
        xMovement = true;

        speed = 3.0f;

        Input.ResetInputAxes();
    }
    private void Update()
    {
        if (!Player.playerDead)
        {
            foreach (Touch touch in Input.touches)
            {
                Vector2 position = touch.position;
                if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved)
                {
                    // Converts with Camera.main but takes the near plane from a Camera on this
                    // object, so GetComponent<Camera>() has to find one here.
                    p = Camera.main.ScreenToWorldPoint(new Vector3(position.x, position.y, GetComponent<Camera>().nearClipPlane));

                    xMovement = true;
                    yMovement = true;
                    movement = true;
                }
                // An ended or cancelled touch later in the list clears movement, so it overrides a
                // began touch earlier in the same loop.
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    movement = false;
                    xMovement = false;
                    yMovement = false;
                }
            }

            if (movement && p.x < 0)
            {
                float position = player.transform.position.x;
                float positionY = player.transform.position.y;

                float error = 0.175f;
                float errorX = 0.175f;
                // The x target is p.x + 2.75 with a 0.175 band, so p.x = -3 makes the player stop
                // between -0.425 and -0.075.
                float x = 2.75f;

                if (yMovement)
                {
                    if (positionY == p.y || (positionY <= p.y + error && positionY >= p.y - error))
                    {
                        yMovement = false;
                    }
                    else if ((player.transform.position.y > p.y) && positionY >= -1.6)
                    {
                        player.transform.Translate(Vector3.down * speed * Time.deltaTime);
                    }
                    else if ((player.transform.position.y < p.y) && positionY <= 4.0)
                    {
                        player.transform.Translate(Vector3.up * speed * Time.deltaTime);
                    }
                }
                if (xMovement)
                {
                    if (position == p.x || (position <= p.x + x + errorX && position >= p.x + x - errorX))
                    {
                        xMovement = false;
                    }
                    else if (player.transform.position.x > p.x + x)
                    {
                        player.transform.Translate(Vector3.left * speed * Time.deltaTime);
                    }
                    else if ((player.transform.position.x < p.x + x) && position <= 0)
                    {
                        // Rightward steps stop once the player's x passes 0.
                        player.transform.Translate(Vector3.right * speed * Time.deltaTime);
                    }
                }
            }

            // z follows y minus 0.6, so y = 2 gives z = 1.4, tying depth to height.
            Vector3 move = new Vector3(player.transform.position.x, player.transform.position.y, player.transform.position.y - 0.6f);

            player.transform.position = move;
        }
    }
}
