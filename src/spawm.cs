using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class spawm : MonoBehaviour
{
    //GameObjects and scripts
    public GameObject[] cars;
    public AudioClip[] sounds;
    public GameController gameController;

    //A list of the spawned objects
    public List<GameObject> ObjectsList;

    //Gravity scale multiplier for the added objects
    public float gravityscale = 0.2f;
    // Update is called once per frame
    public void Update()
    {
        //Check if needed to add more strength in gravity
        if (GameController.countneeded >= 1000 && gravityscale < 0.6f)
        {
            // Reset before adding so the next step needs another full 1000 frames.
            GameController.countneeded = 0;
            gravityscale += 0.1f;
            //Apply gravity y to the spawned objects
            Addgravitys();
        }
        Debug.Log(gravityscale);
    }

    //When started CoRoutine, spawn cars
    IEnumerator Spawning()
    {
        // Started by name from GameController; ends when isPlay goes false, after the pending
        // wait.
        while (GameController.isPlay)
        {
            //Random for the cars
            int number = Random.Range(0, cars.Length);

            //Check if its needed to avoid the larger cars in specific scores
            if (gameController.count < 1000)
            {
                while (number == 3 || number == 4)
                {
                    number = Random.Range(0, cars.Length);
                }
            }
            // Not an else: from 1000 m to 3000 m only car 4 is kept out.
            if (gameController.count < 3000)
            {
                while (number == 4)
                {
                    number = Random.Range(0, cars.Length);
                }
            }

            //Random position for the xpos
            var x = Random.Range(transform.position.x - 2.2f, transform.position.x + 2.2f);
            Vector2 pos = new Vector3(x, transform.position.y);
            //Spawn the car
            //Select the spawned game object
            GameObject obj = Instantiate(cars[number], pos, transform.rotation);
            //Apply the gravityscale needed
            obj.GetComponent<Rigidbody2D>().gravityScale = gravityscale;
            //Add it to the list
            ObjectsList.Add(obj);

            //Select a random int number in the list of audios

            int sound = Random.Range(0, sounds.Length);
            //Select the audio in the spawned car
            obj.transform.GetChild(0).gameObject.GetComponent<AudioSource>().clip = sounds[sound];


            //Wait
            yield return new WaitForSeconds(0.5f);
        }

    }
    /// <summary>
    /// Pushes the new gravity to cars already falling, so the whole road speeds up together.
    /// </summary>
    public void Addgravitys()
    {
        for (int i = 0; i < ObjectsList.Count; i++)
        {
            ObjectsList[i].GetComponent<Rigidbody2D>().gravityScale = gravityscale;
        }
    }
    public void DeleteAll()
    {
        // The list must only hold cars from Spawning; the list is cleared after so no destroyed
        // entries remain for Addgravitys.
        for (int i = 0; i < ObjectsList.Count; i++)
        {
            //Destroy cars
            Destroy(ObjectsList[i]);
        }
        //Clear list
        ObjectsList.Clear();
    }
}
