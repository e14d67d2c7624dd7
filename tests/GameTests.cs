/*
 * Drives the example through Game.Run with the same command strings Main reads, then checks
 * positions, speeds, collider sizes and component state through the handles Game exposes. The
 * constructor builds a fresh scene for each test instance, and tests that need a second setup call
 * Build again mid-way. Pos and Speed read the handles on each use, so they follow the scene Build
 * last made.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Game;

// Each test plays the scene as the example builds it, with the example's commands.
public class GameTests
{
    public GameTests(){ Build(); }

    static void Play(params string[] lines){ foreach(var line in lines) Run(line); }
    static Vector3 Pos=>character.position;
    static float Speed=>pm.getSpeed(rb.velocity);
    static void At(Vector3 expected){
        Assert.Equal(expected.x,Pos.x,2); Assert.Equal(expected.y,Pos.y,2); Assert.Equal(expected.z,Pos.z,2);
    }
    /// <summary>
    /// Build's starting centre: half the 1.8 box above the floor's top at y=0.
    /// </summary>
    static readonly Vector3 start=new Vector3(0,0.9f,0);

    [Fact]
    public void WalkReachesTheGroundCapOppositeKeysCancelAndFrictionStops(){
        Play("20 A D");
        At(start);
        Play("20 W");
        Assert.Equal(6,Speed,2);
        Play("40");
        Assert.Equal(0,Speed,3);

        Build();
        pm.friction=0;
        Play("20 W","5");
        Assert.Equal(6,Speed,2);
    }

    [Fact]
    public void JumpLeavesOnlyFromTheGroundAndGravityBringsItBack(){
        Play("1 Space","5");
        Assert.False(pm.isGrounded);
        // Space in mid-air must not relaunch; a fresh jump with jumpVel 5 would leave the vertical
        // speed near 5, above this bound.
        Play("1 Space","1");
        Assert.True(rb.velocity.y<4.5f);
        Play("60");
        Assert.True(pm.isGrounded);
        At(start);
        Play("1 wheel=-1","2");
        Assert.True(Pos.y>0.9f);
    }

    [Fact]
    public void AirKeepsSpeedAndGainsALittleAlongTheHeldDirection(){
        Play("20 W","1 Space","5");
        Assert.False(pm.isGrounded);
        Assert.Equal(6,Speed,2);
        Play("5 S");
        // Holding S for 5 air frames takes 0.4 off the forward 6, which is 0.08 a frame.
        Assert.Equal(5.6f,rb.velocity.z,2);

        Build();
        Play("1 Space","10 W");
        Assert.Equal(0.4f,Speed,2);
    }

    [Fact]
    public void CrouchShrinksAfterDuckTimeOnTheGroundAndAtOnceInTheAir(){
        // 5 frames (0.1 s) fall short of duckTime 0.2; by 15 frames the box is 1.35, three
        // quarters of 1.8, and a centre at 0.675 keeps the feet on the floor.
        Play("5 LeftControl");
        Assert.Equal(1.8f,box.size.y,3);
        Play("10 LeftControl");
        Assert.Equal(1.35f,box.size.y,3);
        Assert.Equal(0.675f,Pos.y,2);
        Play("30 LeftControl W");
        Assert.Equal(2,Speed,2);
        Play("2");
        Assert.Equal(1.8f,box.size.y,3);
        Assert.Equal(0.9f,Pos.y,2);

        Build();
        Play("1 Space","3","2");
        var standing=Pos;
        Build();
        Play("1 Space","3","2 LeftControl");
        Assert.Equal(1.35f,box.size.y,3);
        At(standing);
    }

    [Fact]
    public void StandingUpIsRefusedUnderTheCeiling(){
        // 120 frames left at the crouch speed of 2 end at about x=-4.8, under the ceiling spanning
        // -6 to -4, whose underside at 1.4 is above the ducked top of 1.35 but below the standing
        // top of 1.8.
        Play("15 LeftControl","120 A LeftControl","5");
        Assert.True(pm.isDucked);
        Play("60 D");
        Assert.False(pm.isDucked);
    }

    [Fact]
    public void WalkingIntoTheStepLiftsOntoIt(){
        Play("50 W");
        Assert.True(pm.isGrounded);
        // The step's top is 0.3 and half the standing height is 0.9, giving about 1.2; the test
        // pins 1.21 at two decimals.
        Assert.Equal(1.21f,Pos.y,2);
    }

    [Fact]
    public void TheWallStopsAndIsNotSteppedOnto(){
        Play("60 D");
        // The wall's near face is at 4.5 and half the 0.6 box width is 0.3, so the centre stops at
        // 4.2.
        At(new Vector3(4.2f,0.9f,0));
    }

    [Fact]
    public void YawTurnsTheWalkAndPitchStopsStraightUpAndDown(){
        Play("1 mx=45","20 W");
        Assert.True(Pos.x>1);
        Assert.Equal(0,Pos.z,3);
        Play("1 my=100");
        Assert.Equal(-90,_input.xRotation);
        Play("1 my=-200");
        Assert.Equal(90,_input.xRotation);
    }

    [Fact]
    public void F5ShowsTheSelfLayerOnlyInThirdPerson(){
        // -129 clears only bit 7, the Self layer the model is on.
        Assert.Equal(-129,camera.cullingMask);
        Play("1 F5");
        Assert.Equal((1,-1),(look.mode,camera.cullingMask));
        // The idle frame lets F5 go, so the next F5 counts as a new key-down.
        Play("1","1 F5");
        Assert.Equal((0,-129),(look.mode,camera.cullingMask));
    }

    [Fact]
    public void EscapeOpensTheMenuAndFreezesInputEscapeOrResumeClosesItQuitQuits(){
        Play("1 Escape","1");
        Assert.Equal((true,CursorLockMode.None),(menu.menuing,Cursor.lockState));
        Play("20 W");
        At(start);
        Play("1 Escape","1");
        Assert.Equal((false,CursorLockMode.Locked),(menu.menuing,Cursor.lockState));
        Play("1 Escape","1","resume");
        Assert.Equal((false,CursorLockMode.Locked),(menu.menuing,Cursor.lockState));
        bool quit=false;
        Application.quitting+=()=>quit=true;
        Play("quit");
        Assert.True(quit);
    }

    [Fact]
    public void CheckpointsSaveGoBackAndDropTheLast(){
        Play("1 Alpha1","20 W","1 Alpha1");
        var second=Pos;
        Play("20 D","1 Alpha2");
        At(second);
        Play("20 D","1 Alpha3");
        At(start);
    }

    [Fact]
    public void ASaveInTheAirIsRefused(){
        Play("1 Alpha1","15 D","1 Space","5","1 Alpha1","60","1 Alpha2");
        At(start);
    }

    [Fact]
    public void EnteringOutlinesLeavingClearsAndEUsesTheItem(){
        // The item trigger spans z from -3.5 to -2.5; 22 frames of S bring the 0.6-wide box into
        // it.
        Play("22 S");
        Assert.Equal(Color.yellow,outline.OutlineColor);
        Play("30 S","1 E","1");
        Assert.True(outline!=null);
        Assert.Equal(Color.black,outline.OutlineColor);

        Build();
        var log=new StringWriter();
        Console.SetOut(log);
        Play("22 S","1 E","1");
        Assert.True(outline==null);
        Assert.Contains("Item+1",log.ToString());
    }

    [Fact]
    public void TheReadOutShowsTheHorizontalSpeedWithTwoDecimals(){
        Play("20 W","1 Space","3");
        Assert.False(pm.isGrounded);
        // Only the horizontal speed is shown, so mid-jump it still reads the ground cap of 6.
        Assert.Equal("6.00",speedText.text);
    }

    [Fact]
    public void TheAnimationEasesTowardTheHeldDirection(){
        Play("10 D");
        float x=anim.GetFloat("x");
        Assert.InRange(x,0.5f,0.99f);
        Assert.Equal(0,anim.GetFloat("z"),3);
        Play("5");
        Assert.InRange(anim.GetFloat("x"),0.01f,x/2);
    }
}
