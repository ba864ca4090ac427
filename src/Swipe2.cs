using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using TMPro;

public class Swipe2 : MonoBehaviour
{
    private Vector2 PosicionInicial;
    public float speed;
    public GameObject Car,Pause;
    public TextMeshProUGUI CountTxt;
    public GameObject tutorial;
    Vector2 Position;
    public ParallaxController parallaxController;

    Animator animator;

    public void Awake()
    {
        animator = Car.GetComponent<Animator>();
    }

    //Count time coroutine
    public IEnumerator counttime()
    {
        //Disable tutorial
        tutorial.SetActive(false);
        //Show time
        CountTxt.text = "3";
        //Wait
        yield return new WaitForSecondsRealtime(0.3f);
        CountTxt.text = "2";
        yield return new WaitForSecondsRealtime(0.3f);
        CountTxt.text = "1";
        yield return new WaitForSecondsRealtime(0.3f);
        //Start game
        Pause.SetActive(false);
        Time.timeScale = 1;
    }

    private void Update()
    {
        if (GameController.isPlay)
        {
            //Raise the engine pitch
            if (Car.GetComponent<AudioSource>().pitch < 1.5f)
            {
                // At +0.0001 per frame the pitch takes 5000 frames to climb from 1 to 1.5.
                Car.GetComponent<AudioSource>().pitch += 0.0001f;
            }
            //If there are no touches, pause the game
            if (Input.touchCount == 0)
            {
                // Lifting the finger cancels any running countdown, so resuming always restarts
                // from 3.
                StopCoroutine("counttime");
                CountTxt.text = string.Empty;
                Pause.SetActive(true);
                Time.timeScale = 0;
                tutorial.SetActive(true);
            }
            //If there is a touch
            if (Input.touchCount > 0)
            {
                //Store the touch
                Touch Toque = Input.touches[0];
                Position = Camera.main.ScreenToWorldPoint(Toque.position);

                //Activate or pause the game depending if the finger start touch or end touch the screen
                if (Toque.phase == TouchPhase.Began)
                {
                    // Each new touch restarts the countdown; the car can still be steered only
                    // once time runs again, since the move scales by deltaTime.
                    StartCoroutine("counttime");
                }
                else if (Toque.phase == TouchPhase.Moved)
                {
                    //Move the car depending the axis X of the touch
                    Car.transform.Translate(Toque.deltaPosition.x * speed * Time.deltaTime, 0, 0);
                }
            }
        }
    }
}
