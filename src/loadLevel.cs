using UnityEngine;

public class LoadLevel : MonoBehaviour {

    GameObject Player;
    public GUISkin Skin;
    public string level;

    public virtual void Awake()
    {
        // Player must be found here because OnGUI reads its position on every call.
        Player = GameObject.FindWithTag("Player");
    }


    //Show the text on the screen
    public virtual void OnGUI()
    {
        GUI.skin = Skin;
        if (!(Vector3.Distance(Player.transform.position, transform.position) >= 4))
        {
            // The distance is less than 4, so check for the E key being pressed
            if (!(Time.timeScale <= 0))
            {
                GUI.Label(new Rect(Screen.width / 2 - 60, Screen.height / 2 - 10, 175, 20), "[E] Travel");
                if (Input.GetKeyDown("e"))
                {
                    Travel();
                }
            }
        }
    }

    //Load the scene defined in the Level

    public virtual void Travel()
    {
       
        Application.LoadLevel (level);
    }

    public virtual void Main()
    {
    }
}
