/*
 * Highlights an item by switching its Outline colour between yellow and black, and removes the
 * item's object when it is used.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    private Outline outline;
    
    public void Start(){
        outline=transform.GetComponent<Outline>();
    }

    public void outlineOn(){
        outline.OutlineColor=Color.yellow;
    }
    public void outlineOff(){
        outline.OutlineColor=Color.black;
    }
    public void use(){
        Destroy(gameObject);
        Debug.Log(gameObject.name+"+1");
    }
}
