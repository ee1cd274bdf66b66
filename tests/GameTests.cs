/*
 * Runs the game's scripts end to end: each test builds a scene from a Level through Scene,
 * advances it with Engine.Frame, drives it with simulated mouse and axis input, and asserts on the
 * singletons and static lists the scripts expose, such as SocketController.sockets,
 * TopSocketController.topSockets and AudioManager.instance. The constructor resets that shared
 * static state and seeds Random before every test, so each test starts from the same scene and
 * repeats the same random draws. Small helpers cover building and playing a level, stepping
 * frames, clicking and finding sounds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using State = TopSocket.TopSocketState;

// The engine's stand-in keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game's jobs, run through the scripts in the example's scene on the engine's stand-in.</summary>
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance per test, so this runs before each one; Reset clears the statics
    /// left by the previous test and InitState(0) fixes the random sequence that call timing and
    /// convo picks draw from.
    /// </summary>
    public GameTests()
    {
        Engine.Reset();
        UnityEngine.Random.InitState(0);
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    /// <summary>
    /// Zero calls means no top socket lights by itself, so tests that drive sockets by hand see
    /// only their own changes.
    /// </summary>
    static Level QuietLevel()
    {
        Level level = Scene.NewLevel();
        level.totalCallsToReceive = 0;
        return level;
    }

    /// <summary>
    /// The one frame after Build lets the scripts set up, so the hung cables and sockets that tests
    /// read straight after Play already exist.
    /// </summary>
    static void Play(Level level)
    {
        Scene.Build(level);
        Engine.Frame();
    }

    /// <summary>
    /// Two frames run after the press so its effects have settled before the caller asserts.
    /// </summary>
    static void Click(int button, Vector3 at)
    {
        Input.mousePosition = at;
        Input.PressMouseButton(button);
        Frames(2);
    }

    /// <summary>
    /// Array.Find returns null when no sound has that name.
    /// </summary>
    static Sound Sound(string name) => Array.Find(AudioManager.instance.sounds, s => s.name == name);

    /// <summary>
    /// Read fresh on each access, so it reflects the latest frame.
    /// </summary>
    static GameState Cursor => CursorBehaviour.instance.currentState;

    [Fact]
    public void ASocketHangsOneCableOfSectionsThatClearSocketDestroys()
    {
        Level level = QuietLevel();
        level.numberOfWires = 1;
        Play(level);
        Socket socket = SocketController.sockets[0];
        Cable cable = socket.cableInSocket;
        List<CableSection> sections = cable.cableSections;

        Assert.Equal(4, sections.Count);
        // Sections stack 0.5 apart starting 0.25 above the socket, e.g. the third one (i = 2) sits
        // at socket y + 1.25; the line renderer follows them, only the first body is kinematic to
        // anchor the chain, and each later joint hangs from the section before it.
        for (int i = 0; i < sections.Count; i++)
        {
            Assert.Equal(socket.transform.position.y + 0.25f + 0.5f * i, sections[i].transform.position.y, 4);
            Assert.Equal(sections[i].transform.position, cable.lineRenderer.GetPosition(i));
            Assert.Equal(i == 0, sections[i].sectionBody.isKinematic);
            if (i > 0) Assert.Same(sections[i - 1].sectionBody, sections[i].joint.connectedBody);
        }
        // Only the last section carries the grab sphere, a trigger of radius 0.3 on the
        // CableGrabSphere layer.
        Assert.Same(sections[3], cable.terminalSection);
        Assert.True(sections[3].isTerminal);
        CableGrabSphere grab = sections[3].GetComponent<CableGrabSphere>();
        Assert.True(grab.grabSphere.isTrigger);
        Assert.Equal(0.3f, grab.grabSphere.radius);
        Assert.Equal(LayerMask.NameToLayer("CableGrabSphere"), grab.gameObject.layer);

        // Refilling a socket with the channel it already holds keeps the same Cable object.
        socket.FillSocketWithCable(cable.channel, HayWiresSettings.cableManager.defaultCable);
        Assert.Same(cable, socket.cableInSocket);

        // Destroyed engine objects compare as false, which is what the asserts on the cable and
        // every section check.
        socket.ClearSocket();
        Assert.False(cable);
        Assert.All(sections, section => Assert.False(section));
        Assert.False(socket.socketFilled);
    }

    [Fact]
    public void TheGameFadesInWithTheOpeningMusicOnceRoomPropsHasLoadedAndTheWaitHasPassed()
    {
        Scene.Build(QuietLevel());
        UnityEngine.UI.Image fade = FadeCanvas.instance.fadeImage;

        // At 115 frames the screen is still fully covered and silent; by 130 the music has started
        // and the fade is part way; 60 frames later alpha reaches 0.
        Frames(115);
        Assert.Equal(1, fade.color.a);
        Assert.False(Sound("music_opening").isPlaying);

        Frames(15);
        Assert.True(Sound("music_opening").isPlaying);
        Assert.InRange(fade.color.a, 0.5f, 0.99f);

        Frames(60);
        Assert.Equal(0, fade.color.a);
    }

    [Fact]
    public void ACableIsGrabbedMovedPluggedTakenOutAndMovedToAnotherSocket()
    {
        Play(QuietLevel());
        TopSocket lit = TopSocketController.topSockets[1], other = TopSocketController.topSockets[2];
        Cable cable = SocketController.sockets[0].cableInSocket;
        Rigidbody end = cable.terminalSection.sectionBody;
        // Giving the socket this cable's channel makes plugging it in count as correct; the other
        // socket gets no call.
        lit.setChannel(cable.channel);

        // Picking the cable up makes its end kinematic so it follows the mouse, shown by its x and
        // y matching the moved pointer.
        Click(0, end.position);
        Assert.Equal(GameState.cableInHand, Cursor);
        Assert.True(end.isKinematic);

        Input.mousePosition = new Vector3(7, 3, 0);
        Engine.Frame();
        Assert.Equal((7f, 3f), (end.position.x, end.position.y));

        Click(0, lit.transform.position);
        Assert.Equal(State.pluggedInCorrect, lit.currentState);
        Assert.Equal(GameState.handFree, Cursor);

        // This left-then-right click sequence unplugs and drops the cable: the socket goes back to
        // waiting for its call, forgets the sphere, and the end falls under physics again.
        Click(0, lit.transform.position);
        Click(1, lit.transform.position);
        Assert.Equal(State.callReceived, lit.currentState);
        Assert.Null(lit.connectedCableSphere);
        Assert.False(end.isKinematic);

        // Plugged again, then moved to a free socket: the first one lets it go.
        Click(0, end.position);
        Click(0, lit.transform.position);
        Click(0, lit.transform.position);
        // A socket with no call reports pluggedInIdle when a cable goes in.
        Click(0, other.transform.position);
        Assert.Equal(State.pluggedInIdle, other.currentState);
        Assert.Equal(State.callReceived, lit.currentState);
        Assert.Null(lit.connectedCableSphere);
    }

    [Fact]
    public void TheDiaryOpensOnAClickAndClosesOnAClickOutsideTheInterfaceOrARightClick()
    {
        Play(QuietLevel());
        Vector3 diary = Diary.instance.transform.position;
        GameObject view = Diary.instance.openView;

        Click(0, diary);
        Assert.Equal(GameState.menu, Cursor);
        Assert.True(view.activeSelf);

        // While the pointer is over an interface object a click leaves the diary open; a click
        // elsewhere with the pointer off the interface closes it.
        EventSystem.current.pointerOverGameObject = true;
        Click(0, diary);
        Assert.Equal(GameState.menu, Cursor);
        EventSystem.current.pointerOverGameObject = false;
        Click(0, new Vector3(50, 50, 0));
        Assert.Equal(GameState.handFree, Cursor);
        Assert.False(view.activeSelf);

        Click(0, diary);
        // A right click also closes the open diary.
        Click(1, diary);
        Assert.Equal(GameState.handFree, Cursor);
        Assert.False(view.activeSelf);

        // An inactive diary ignores clicks entirely.
        Diary.instance.isActive = false;
        Click(0, diary);
        Assert.Equal(GameState.handFree, Cursor);
    }

    /// <summary>
    /// Zero deviations make call start times and lengths fixed, so the frame counts in the tests
    /// below land on known events.
    /// </summary>
    static Level TimedLevel()
    {
        Level level = Scene.NewLevel();
        level.numberOfWires = 4;
        level.numberOfChannels = 2;
        level.avgIntervalBetweenConnections = 1;
        level.intervalDeviation = 0;
        level.avgConnectionDuration = 2;
        level.connectionDurationDeviation = 0;
        level.totalCallsToReceive = 2;
        return level;
    }

    /// <summary>
    /// Top sockets currently waiting with an unanswered call.
    /// </summary>
    static List<TopSocket> Lit() => TopSocketController.topSockets.FindAll(s => s.currentState == State.callReceived);

    [Fact]
    public void TheLevelHangsTheWiresAndSendsCallsThatEndFailedOrCompleted()
    {
        Play(TimedLevel());
        SocketChannelSettings[] inPlay = HayWiresSettings.socketSettings.availableChannels.Take(2).ToArray();
        // Four wires spread over two channels alternate across the first four sockets and leave
        // the last two empty.
        Assert.Equal(new[] { inPlay[0], inPlay[1], inPlay[0], inPlay[1], null, null },
            SocketController.sockets.Select(s => s.cableInSocket ? s.cableInSocket.channel : null));

        // No call by frame 55, exactly one by frame 65.
        Frames(55);
        Assert.Empty(Lit());
        Frames(10);
        TopSocket first = Assert.Single(Lit());
        Assert.Contains(first.channel, inPlay);

        Frames(60);
        TopSocket second = Lit().Single(s => s != first);
        // Joining the matching cable directly answers the second call without going through input.
        SocketController.sockets.First(s => s.cableInSocket.channel == second.channel)
            .cableInSocket.terminalSection.GetComponent<CableGrabSphere>().joinToTopSocket(second);

        IncomingConnectionController controller = IncomingConnectionController.instance;
        // The unanswered first call ends failed and raises stress to 2.
        Frames(60);
        Assert.Equal(State.idle, first.currentState);
        Assert.Equal((0, 1, 2f), (controller.callsCompleted, controller.callsFailed, controller.stress));

        // The answered call ends completed and stress falls back to 1.
        Frames(60);
        Assert.Equal(State.idle, second.currentState);
        Assert.Equal((1, 1, 1f), (controller.callsCompleted, controller.callsFailed, controller.stress));

        // With both calls of the level used, no top socket is given a channel again.
        Frames(300);
        Assert.All(TopSocketController.topSockets, s => Assert.Null(s.channel));
    }

    [Fact]
    public void NoCallStartsPastTheLevelsTimeOrStressCapButCallsUnderWayStillEnd()
    {
        Level level = TimedLevel();
        // With the level time cut short only the first call starts, and it still runs out and
        // fails.
        level.levelTimeLength = 1.5f;
        Play(level);
        Frames(300);
        Assert.Equal(1, IncomingConnectionController.instance.callsFailed);

        // Resetting midway gives the second half a fresh scene.
        Engine.Reset();
        level = TimedLevel();
        // A stress cap of 0 lets no call start, so none fails.
        level.levelStressCap = 0;
        Play(level);
        Frames(300);
        Assert.Equal(0, IncomingConnectionController.instance.callsFailed);
    }

    [Fact]
    public void SoundsPlayAtTheirVolumeFadeOutWhenStoppedAndEndByThemselves()
    {
        Play(QuietLevel());
        AudioManager audio = AudioManager.instance;
        Sound ambience = Sound("Ambience"), light = Sound("light_turn_on");

        // Play copies the sound's volume onto its source.
        light.volume = 0.5f;
        audio.Play("light_turn_on");
        Engine.Frame();
        Assert.True(light.source.isPlaying);
        Assert.Equal(0.5f, light.source.volume);

        // Stop fades rather than cuts: 15 frames later the source is at 0.5 and still playing, and
        // after 20 more it has stopped.
        audio.Stop("Ambience");
        Frames(15);
        Assert.Equal(0.5f, ambience.source.volume, 2);
        Assert.True(ambience.source.isPlaying);
        Frames(20);
        Assert.False(ambience.source.isPlaying);

        // A one-shot sound ends by itself and can be played again.
        Frames(60);
        Assert.False(light.isPlaying);
        audio.Play("light_turn_on");
        Assert.True(light.source.isPlaying);

        bool[] before = audio.sounds.Select(s => s.isPlaying).ToArray();
        // An unknown name changes no sound's playing state.
        audio.Play("no such sound");
        Assert.Equal(before, audio.sounds.Select(s => s.isPlaying));

        Sound[] convos = audio.sounds.Where(s => s.name.StartsWith("conversation_")).ToArray();
        HashSet<string> played = new HashSet<string>();
        for (int i = 0; i < 40; i++)
        {
            // Clearing isPlaying before each pick makes the single playing convo the one just
            // chosen; over 40 seeded picks four distinct ones appear.
            Array.ForEach(convos, s => s.isPlaying = false);
            audio.playRandomConvo();
            played.Add(Assert.Single(convos, s => s.isPlaying).name);
        }
        Assert.Equal(4, played.Count);

        light.pitch = 1.5f;
        // Setting the flag reapplies sound settings such as pitch to the sources on the next frame
        // and clears the flag.
        audio.resetValues = true;
        Engine.Frame();
        Assert.Equal(1.5f, light.source.pitch);
        Assert.False(audio.resetValues);
    }

    [Fact]
    public void TheCameraTurnsWithResistanceToItsLimitsAndComesBackToCentre()
    {
        Play(QuietLevel());
        Transform camera = Camera.main.transform;
        CameraLook look = camera.GetComponent<CameraLook>();

        // Holding the axis for 25 frames, then one frame's step must equal rotateSpeed times
        // deltaTime scaled by the resistance curve read at limit over current angle; at half the
        // limit the curve is read at 2. Held long, the angle stops within one step past the limit;
        // released, it turns back at once and settles at 0 with no roll.
        void Turn(string axis, float value, Func<float> angle, float limit, AnimationCurve curve)
        {
            Input.SetAxis(axis, value);
            Frames(25);
            float before = angle();
            Engine.Frame();
            Assert.Equal(curve.Evaluate(limit / before) * look.rotateSpeed * Time.deltaTime, angle() - before, 3);
            Frames(300);
            Assert.InRange(angle(), limit, limit + look.rotateSpeed * Time.deltaTime);
            Input.SetAxis(axis, 0);
            Engine.Frame();
            Assert.True(angle() < limit);
            Frames(300);
            Assert.Equal(0, angle());
            Assert.Equal(0, camera.rotation.eulerAngles.z);
        }

        Turn("Horizontal", 1, () => camera.rotation.eulerAngles.y, look.horizontalAngleBoundsLimit, look.resistanceDropOffCurveHorizontal);
        // Pitch is measured as x minus 15, so the resting camera reads 0 here.
        Turn("Vertical", -1, () => camera.rotation.eulerAngles.x - 15, look.verticalAngleBounds, look.resistanceDropOffCurveVertical);
    }

    [Fact]
    public void ATopSocketLightsForACallJudgesTheCableAndScoresTheCallsEnd()
    {
        Play(QuietLevel());
        SocketControllerSettings settings = HayWiresSettings.socketSettings;
        IncomingConnectionController controller = IncomingConnectionController.instance;
        TopSocket top = TopSocketController.topSockets[0];
        Cable red = SocketController.sockets[0].cableInSocket, green = SocketController.sockets[1].cableInSocket;
        CableGrabSphere redEnd = red.terminalSection.GetComponent<CableGrabSphere>();
        CableGrabSphere greenEnd = green.terminalSection.GetComponent<CableGrabSphere>();

        // A call lights the socket with its channel's material.
        top.setChannel(red.channel);
        Assert.Equal(State.callReceived, top.currentState);
        Assert.Same(red.channel.channelSocketMaterial, top.lightRenderer.material);
        top.setConnectedCableSphere(redEnd);
        Assert.Equal(State.pluggedInCorrect, top.currentState);
        Assert.Same(settings.validationTrueMaterial, top.validationRenderer.material);
        // Unplugging a correct cable returns the socket to waiting and plays
        // wire_unplug_incorrect.
        top.setConnectedCableSphere(null);
        Assert.Equal(State.callReceived, top.currentState);
        Assert.True(Sound("wire_unplug_incorrect").isPlaying);
        top.setConnectedCableSphere(greenEnd);
        Assert.Equal(State.pluggedInIncorrect, top.currentState);
        Assert.Same(settings.validationFalseMaterial, top.validationRenderer.material);

        // Ending a call while the wrong cable is in counts a failure, plays the spark and turns
        // the light off.
        top.setChannel(null);
        Assert.Equal(State.idle, top.currentState);
        Assert.Equal((0, 1), (controller.callsCompleted, controller.callsFailed));
        Assert.True(Sound("light_failed_spark").isPlaying);
        Assert.Same(settings.lightOffMaterial, top.lightRenderer.material);

        // A call arriving on a socket that holds the right cable is judged at once.
        top.setChannel(green.channel);
        Assert.Equal(State.pluggedInCorrect, top.currentState);
        // Ending a call with the right cable in counts a completion and plays the success sound.
        top.setChannel(null);
        Assert.Equal((1, 1), (controller.callsCompleted, controller.callsFailed));
        Assert.True(Sound("connection_successful").isPlaying);

        Frames(70);
        // Setting idle directly scores nothing, and after 70 frames no one-shot sound is still
        // playing.
        top.setState(State.idle);
        Assert.DoesNotContain(AudioManager.instance.sounds, s => s.isPlaying && !s.loop);
        Assert.Equal((1, 1), (controller.callsCompleted, controller.callsFailed));

        // A cable taken out of a socket that had no call ends no call.
        top.setConnectedCableSphere(redEnd);
        top.setConnectedCableSphere(null);
        Assert.Equal(State.idle, top.currentState);
        Assert.False(Sound("light_failed_spark").isPlaying);
        Assert.Equal((1, 1), (controller.callsCompleted, controller.callsFailed));

        top.setChannel(red.channel);
        // clearSocket ends the call without scoring it, back to idle with no cable attached.
        top.clearSocket();
        Assert.Equal(State.idle, top.currentState);
        Assert.Null(top.connectedCableSphere);
    }
}
