using UnityEngine;

public class playerInteract : MonoBehaviour
{
    // Start is called before the first frame update
    private input _input;
    private Item lastItem;
    void Start()
    {
        _input=transform.GetComponent<input>();
    }

    // Update is called once per frame
    void Update()
    {
        // Uses the item whose trigger the player is in; leaving the trigger clears it.
        if(_input.ei&&lastItem!=null){
            lastItem.use();
        }
    }
    void OnTriggerEnter(Collider other){
        // Only objects on layer 6 are treated as items and must carry an Item component.
        if(other.gameObject.layer==6){
            Item item=other.GetComponent<Item>();
            item.outlineOn();
            lastItem=item;
        }
    }

    void OnTriggerExit(Collider other){
        if(other.gameObject.layer==6){
            Item item=other.GetComponent<Item>();
            item.outlineOff();
            if(lastItem==item){
                lastItem=null;
            }
        }

    }
}
