using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a random direction, and the player then has timerLimit seconds (5) to swipe it.
/// </summary>
public class GameManager : MonoBehaviour
{
    public Text text;

    bool timerActive;
    float timerCount;
    float timerLimit;

    //checks for what is asked to be swipped
    bool right;
    bool left;
    bool up;
    bool down;

    //checks if it already swiped correctly
    bool correctSwipe;

    Vector2 touchOrigin = -Vector2.one;    //Used to store location of screen touch origin for mobile controls.

    // Use this for initialization
    void Start()
    {
        //sets the timer
        timerActive = false;
        timerLimit = 5.0f;
        timerCount = 0;
        //resets all swipes
        left = right = up = down = false;
        correctSwipe = false;

        StartSwipe();
    }

    // Update is called once per frame
    void Update()
    {

        //stopwatch

        if (timerActive)
        {
            timerCount += Time.deltaTime;

            // After a timeout no new direction is chosen here; StartSwipe must be called again.
            if (timerCount >= timerLimit)
            {
                text.text = "FAIL!!!";
                StopTimer();
            }
            else
            {
                // A new CheckSwipe waiter starts on every frame the timer runs.
                StartCoroutine("CheckSwipe");
            }
        }
        //input swipes

        int horizontal = 0;
        int vertical = 0;

        // The last touch counts as the swipe: a lone finger, or the second while another is held.
        if (Input.touchCount > 0)
        {
            #region swiping


            if (timerActive)
            {
                Touch myTouch = Input.touches[Input.touchCount - 1];

                if (myTouch.phase == TouchPhase.Began)
                {
                    touchOrigin = myTouch.position;
                }
                else if (myTouch.phase == TouchPhase.Ended && touchOrigin.x >= 0)
                {
                    Vector2 touchEnd = myTouch.position;
                    float x = touchEnd.x - touchOrigin.x;
                    float y = touchEnd.y - touchOrigin.y;

                    // An x of -1 matches the initial -Vector2.one value of touchOrigin, so a held
                    // finger that lifts after the swipe is not read as another.
                    touchOrigin.x = -1;

                    // The larger axis wins and ties go to vertical. A move of dx 30, dy -50 gives
                    // vertical -1, which is down.
                    if (Mathf.Abs(x) > Mathf.Abs(y))
                        horizontal = x > 0 ? 1 : -1;
                    else
                        vertical = y > 0 ? 1 : -1;
                }

            }
            #endregion
        }

        if (horizontal != 0 || vertical != 0)
        {
            print("Swipe");
            print("Horizontal " + horizontal);
            //result swiping
            if (right && horizontal == 1 || left && horizontal == -1 || up && vertical == 1 || down && vertical == -1)
            {
                correctSwipe = true;
            }
            else
            {
                text.text = "FAIL";
            }
        }




    }

    public void StartSwipe()
    {
        right = false;
        left = false;
        up = false;
        down = false;
        // The integer upper bound is exclusive, giving 0 to 3, one value per direction.
        int chooseSwipe = Random.Range(0, 4);

        if (chooseSwipe == 0)
        {
            text.text = "Right";
            right = true;
        }
        else if (chooseSwipe == 1)
        {
            text.text = "Left";
            left = true;
        }
        else if (chooseSwipe == 2)
        {
            text.text = "Up";
            up = true;
        }
        else if (chooseSwipe == 3)
        {
            text.text = "Down";
            down = true;
        }

        StartTimer();
    }
    public void StartTimer()
    {
        timerActive = true;
    }
    public void StopTimer()
    {
        timerActive = false;
        right = false;
        left = false;
        up = false;
        down = false;

        timerCount = 0;
    }

    public IEnumerator CheckSwipe()
    {
        // Polls once per frame until Update sees a correct swipe.
        while (!correctSwipe) { yield return null; }

        correctSwipe = false;
        StopTimer();

        //success
        text.text = "SUCCESS";
        // Keeps SUCCESS on screen for one second before the next direction.
        yield return new WaitForSeconds(1f);

        StartSwipe();

        // Stopping by name ends every CheckSwipe still waiting on this behaviour, including ones
        // started in earlier frames.
        StopCoroutine("CheckSwipe");
    }

}
