using UnityEngine;

/// <summary>
/// Both public fields are serialized, so their values come from the Inspector.
/// </summary>
public class GirlAnimation : MonoBehaviour
{
    //reference to our animation
    public int state;
    public Animator girlAnimation;

    void girlTriggersHerself()
    {
    }

    // Start is called before the first frame update
    void Start()
    {


    }


    // Update is called once per frame
    void Update()
    {

    }
}
