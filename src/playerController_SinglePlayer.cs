/*
 * Runs the player's physics step. At start it finds its parts by hierarchy names; each step it
 * toggles the game menu on Escape. It then moves the player, shows horizontal speed on the HUD,
 * eases animation and clears one-shot input. While the menu is open, input is cleared before
 * moving, so friction and gravity still act but no keys do, and animation is not updated.
 */
using UnityEngine;

using UnityEngine.SceneManagement;
public class playerController_SinglePlayer : MonoBehaviour
{
    private Transform ch;
    private Transform c;
    private cameraHolder chs;
    private playerCamera pc;
    private input _input;
    private Transform character;
    private Rigidbody rb;
    private PlayerMovement pm;
    private GameObject _ui;
    private Transform _menu;
    public gameMenu _gamemenu;
    private HUDController hud;
    private animationController ac;
    // Start is called before the first frame update
    void Start()
    {
        // Needs children named CameraHolder (with Camera under it) and Character, plus a scene
        // object UI with a Menu child. A wrong name leaves a null here, and the next call on it
        // throws.
        ch=transform.Find("CameraHolder");
        chs=ch.GetComponent<cameraHolder>();
        c=ch.Find("Camera");
        character=transform.Find("Character");
        rb=character.GetComponent<Rigidbody>();
        pm=character.GetComponent<PlayerMovement>();
        pc=c.GetComponent<playerCamera>();
        _input=character.GetComponent<input>();
        _ui=GameObject.Find("UI");
        Debug.Log(_ui);
        _menu=_ui.transform.Find("Menu");
        _gamemenu=_menu.GetComponent<gameMenu>();
        hud=_ui.transform.GetComponent<HUDController>();
        ac=character.GetChild(0).GetChild(0).GetComponent<animationController>();
    }
    private void FixedUpdate()
    {
        // esc is set in input's Update and consumed here, so a press is handled on the next
        // physics step.
        if(_input.esc){
            if(_gamemenu.menuing){
                _gamemenu.resume();
                
            }else{
                _gamemenu.openGameMenu();
                
            }
            // Cleared here so one press toggles the menu once.
            _input.esc=false;
        }
        if(_gamemenu.menuing){
            _input.ResetKeyInput2();
            pm.Move(_input);
            hud.UpdateSpeedText(pm.getSpeed(rb.velocity));
            return;
        }
        
        // Move runs before ResetKeyInput1, so a jump pressed during a frame is used by the first
        // physics step after it and by no later one.
        pm.Move(_input);
        hud.UpdateSpeedText(pm.getSpeed(rb.velocity));
        ac.UpdateAnimation(_input);
        _input.ResetKeyInput1();
    }
}
