/*
 * Walks this character toward TargetOut each frame while playing its walk animation, and ends the
 * level two seconds after it enters a trigger tagged Target.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterScript : MonoBehaviour {
    public GameObject TargetOut;
    public GameObject panel_LevelComplete;
    public bool IsWin;
    public float speed;

    void Start()
    {
        
    }
    void Update()
    {
        // speed is the step per frame, not per second, so walking pace follows the frame rate.
        transform.position = Vector3.MoveTowards(transform.position, TargetOut.transform.position, speed);
        transform.LookAt(TargetOut.transform);
        GetComponent<Animation>().Play("walk");
    }
    void OnTriggerEnter(Collider trig)
    {
        if (trig.gameObject.tag == "Target")
        {
            Debug.Log("Target out trigged");
            Invoke("End", 2f);
        }
       
    }
    void End()
    {
            panel_LevelComplete.SetActive(true);
            GameObject.Find("RCCCanvas").GetComponent<GameStates>().Func_LevelComplete();
        
    }

}
