using UnityEngine;
// Player road limit and collision checks
public class Player : MonoBehaviour
{
    public GameController gameController;
    //Audio
    public AudioClip dead;
    public AudioSource Cerca;
    void Start()
    {

    }

    void Update()
    {
        //If the player is off the road limits, game over
        if ((transform.position.x < -2.92f || transform.position.x > 3f) && GameController.isPlay)
        {
            gameController.GameOver();
            GetComponent<AudioSource>().Stop();
            GetComponent<AudioSource>().loop = false;
            GetComponent<AudioSource>().clip = dead;
            GetComponent<AudioSource>().Play();
        }

    }

    //If it collides with an enemy, game over
    public void OnTriggerEnter2D(Collider2D collision)
    {
        //If the player collides with a car/enemy
        if (collision.gameObject.CompareTag("enemy") && GameController.isPlay)
        {
            gameController.GameOver();
            // Enemies without a Rigidbody2D still end the run but leave the player car's velocity
            // as it was.
            if (collision.GetComponent<Rigidbody2D>() != null)
            {
                //The player car's velocity will be as same as the car that it collided with
                GetComponent<Rigidbody2D>().velocity = collision.GetComponent<Rigidbody2D>().velocity;
            }
            //Game over audio
            GetComponent<AudioSource>().Stop();
            GetComponent<AudioSource>().loop = false;
            GetComponent<AudioSource>().clip = dead;
            GetComponent<AudioSource>().Play();
        }
        //If the player collides with activator
        if (collision.gameObject.CompareTag("cerca"))
        {
            // A cerca trigger only plays sounds and never ends the run.
            Cerca.Play();
            collision.gameObject.GetComponent<AudioSource>().Play();
        }
    }
}
