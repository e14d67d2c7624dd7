// The engine's part, since the engine cannot run here: builds the scene that the game's scripts
// expect, then runs frames from commands on standard input and prints a status line after each.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Game
{
    /// <summary>
    /// Handles to the current scene's parts, set by Build and read by Status and the tests; each
    /// Build points them at the newly made objects.
    /// </summary>
    public static Transform character;
    public static Rigidbody rb;
    public static BoxCollider box;
    public static PlayerMovement pm;
    public static input _input;
    public static playerCamera look;
    public static Camera camera;
    public static Animator anim;
    public static gameMenu menu;
    public static Outline outline;
    public static TMP_Text speedText;
    /// <summary>
    /// Set by the handler Main adds to Application.quitting; Run returns its negation so that Main
    /// stops reading.
    /// </summary>
    static bool quit;

    static GameObject Obj(string name,GameObject parent=null,float x=0,float y=0,float z=0){
        var g=new GameObject(name);
        g.transform.parent=parent?.transform;
        g.transform.localPosition=new Vector3(x,y,z);
        return g;
    }

    /// <summary>
    /// Sizes are full widths; the physics stub centres the box on the object's position, so the
    /// floor at y=-0.5 with height 1 has its top at y=0.
    /// </summary>
    static BoxCollider Box(GameObject g,float x,float y,float z){
        var b=g.AddComponent<BoxCollider>();
        b.size=new Vector3(x,y,z);
        return b;
    }

    /// <summary>
    /// LoadScene clears the old scene and input before this runs and calls Awake and Start after
    /// it, so every reference a script reads on start must be wired here.
    /// </summary>
    public static void Build()=>SceneManager.LoadScene(()=>{
        var player=Obj("Player");
        var holder=Obj("CameraHolder",player);
        var cam=Obj("Camera",holder);
        // 0.9 up is half the 1.8 collider height, so the character starts standing on the floor's
        // top.
        var ch=Obj("Character",player,0,0.9f,0);
        var modelHolder=Obj("ModelHolder",ch);
        var model=Obj("Model",modelHolder);
        model.layer=LayerMask.NameToLayer("Self");
        var head=Obj("Head",modelHolder,0,0.7f,0);
        var ui=Obj("UI");
        var m=Obj("Menu",ui);
        speedText=Obj("speed_text",Obj("Canvas")).AddComponent<TMP_Text>();
        Box(Obj("Floor",null,0,-0.5f,0),100,1,100);
        Box(Obj("Step",null,0,0.15f,5),4,0.3f,1);
        Box(Obj("Wall",null,5,0.5f,0),1,1,4);
        Box(Obj("Ceiling",null,-5,1.6f,0),2,0.4f,2);
        var item=Obj("Item",null,0,0.5f,-3);
        item.layer=6;
        // A trigger, so the physics step reports enter and exit instead of pushing the player out.
        Box(item,1,1,1).isTrigger=true;

        var controller=player.AddComponent<playerController_SinglePlayer>();
        var chs=holder.AddComponent<cameraHolder>();
        chs.character=ch.transform; chs.headpos=head.transform; chs.modelHolder=modelHolder.transform;
        holder.AddComponent<NewBehaviourScript>();
        character=ch.transform;
        rb=ch.AddComponent<Rigidbody>();
        box=Box(ch,0.6f,1.8f,0.6f);
        pm=ch.AddComponent<PlayerMovement>();
        pm.accelerate=10; pm.airAccelerate=0.1f; pm.friction=4; pm.jumpVel=5; pm.duckTime=0.2f;
        pm.maxGroundSpeed=6; pm.maxSpeed=10;
        _input=ch.AddComponent<input>();
        ch.AddComponent<kz_control>().playerController=controller;
        ch.AddComponent<playerInteract>();
        camera=cam.AddComponent<Camera>();
        look=cam.AddComponent<playerCamera>();
        look.sensX=2; look.sensY=2; look.character=ch.transform; look.modelHolder=modelHolder.transform; look.ch=holder.transform;
        anim=model.AddComponent<Animator>();
        model.AddComponent<animationController>().pm=pm;
        ui.AddComponent<HUDController>();
        menu=m.AddComponent<gameMenu>();
        item.AddComponent<Item>();
        outline=item.AddComponent<Outline>();
    });

    // One command: "FRAMES [KEY|mx=V|my=V|wheel=V ...]", "resume" or "quit". False once quit.
    public static bool Run(string line){
        var t=line.Split(' ',StringSplitOptions.RemoveEmptyEntries);
        if(t[0]=="resume") menu.resume();
        else if(t[0]=="quit") menu.quit();
        else{
            // Keys and axes hold only for this command's frames; a bare count releases everything,
            // which is how a key is let go.
            Input.held.Clear(); Input.axes.Clear();
            foreach(var token in t.Skip(1)){
                var kv=token.Split('=');
                // A bare token is parsed as a KeyCode case-sensitively, so it must be spelled as
                // in the enum, such as LeftControl, or Enum.Parse throws.
                if(kv.Length==1) Input.held.Add(Enum.Parse<KeyCode>(token));
                else Input.axes[kv[0]=="mx"?"Mouse X":kv[0]=="my"?"Mouse Y":"Mouse ScrollWheel"]=float.Parse(kv[1]);
            }
            // Each frame is one 0.02 s step, so "20 W" holds W for 0.4 s of game time.
            for(int i=int.Parse(t[0]);i>0;i--) SceneManager.Frame();
        }
        return !quit;
    }

    /// <summary>
    /// The item shows as gone once its Outline is destroyed, since a destroyed object compares
    /// equal to null.
    /// </summary>
    public static string Status()=>$"pos={character.position} speed={speedText.text} grounded={pm.isGrounded} ducked={pm.isDucked}"
        +$" height={box.size.y:F2} menu={menu.menuing} cursor={Cursor.lockState} view={look.mode} mask={camera.cullingMask}"
        +$" look=({_input.xRotation:F1}, {_input.yRotation:F1}) anim=({anim.GetFloat("x"):F2}, {anim.GetFloat("z"):F2})"
        +$" item={(outline==null?"gone":outline.OutlineColor.Equals(Color.yellow)?"yellow":"black")}";

    static void Main(){
        Application.quitting+=()=>quit=true;
        Build();
        for(string line;(line=Console.ReadLine())!=null;){
            // Blank lines are skipped, which also keeps Run from indexing an empty token array.
            if(line.Trim()=="") continue;
            // No status is printed for the command that quits.
            if(!Run(line)) return;
            Console.WriteLine(Status());
        }
    }
}
