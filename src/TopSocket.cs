/*
 * Tracks one socket's channel and plugged-in cable sphere, and shows their combination through two
 * renderers and sounds. setChannel and setConnectedCableSphere each map the pair onto a
 * TopSocketState and hand it to setState, the one place currentState changes. setState plays
 * sounds, swaps materials and, when a call ends, reports the outcome to
 * IncomingConnectionController. Sockets register with TopSocketController in Start unless
 * ignoreSystem is set.
 */
using UnityEngine;

public class TopSocket : MonoBehaviour
{
    /// <summary>
    /// A state is picked from whether channel is set, whether a sphere is connected, and whether
    /// their GUIDs match.
    /// </summary>
    public enum TopSocketState
    {
        idle = 0,
        pluggedInIdle = 1,
        callReceived = 2,
        pluggedInCorrect = 3,
        pluggedInIncorrect = 4
    }

    /// <summary>
    /// When true, Start skips registration, though OnDestroy still calls removeSocket.
    /// </summary>
    public bool ignoreSystem;
    
    [ReadOnly]
    public SocketChannelSettings channel;
    [ReadOnly]
    public TopSocketState currentState = TopSocketState.idle;

    /// <summary>
    /// Null when nothing is plugged in; updated only after setState runs, so unplug logic can still
    /// read the old sphere.
    /// </summary>
    public CableGrabSphere connectedCableSphere;
    public Rigidbody socketBody;
    public MeshRenderer lightRenderer;
    public MeshRenderer validationRenderer;
    
    public void Awake()
    {
        socketBody = GetComponent<Rigidbody>();
    }

    private void Start()
    {
        if (!ignoreSystem)
        {
            TopSocketController.addSocket(this);
        }
    }

    private void OnDestroy()
    {
        TopSocketController.removeSocket(this);
    }

    /// <summary>
    /// Example: with a channel of GUID A, a sphere whose cable's channel GUID is A gives
    /// pluggedInCorrect, and GUID B gives pluggedInIncorrect; with no channel, any sphere gives
    /// pluggedInIdle.
    /// </summary>
    public void setConnectedCableSphere(CableGrabSphere sphereToConnect)
    {
        if (sphereToConnect != null)
        {
            //Plugged into a Wire
            if (channel == null)
            {
                setState(TopSocketState.pluggedInIdle);
            }
            else if(sphereToConnect.parentCable.channel.GUID == channel.GUID)
            {
                setState(TopSocketState.pluggedInCorrect);
            }
            else
            {
                setState(TopSocketState.pluggedInIncorrect);
            }
        }
        else
        {
            // Unplugging returns to idle when there is no channel, otherwise to callReceived so
            // the call keeps waiting.
            if (channel == null)
            {
                setState(TopSocketState.idle);
                AudioManager.instance.Play("wire_unplug_normal");
            }
            else
            {
                setState(TopSocketState.callReceived);

                // connectedCableSphere is still the sphere being pulled, so this asks whether the
                // correct cable was removed.
                if(connectedCableSphere != null && connectedCableSphere.parentCable.channel.GUID == channel.GUID)
                {
                    AudioManager.instance.Play("wire_unplug_incorrect");
                }
                else
                {
                    AudioManager.instance.Play("wire_unplug_normal");
                }
            }
        }
        
        connectedCableSphere = sphereToConnect;
    }

    /// <summary>
    /// channel is set before setState because the callReceived and plugged cases read its material;
    /// a null channel gives idle.
    /// </summary>
    public void setChannel(SocketChannelSettings channelToSet)
    {
        channel = channelToSet;
        if (channelToSet != null)
        {
            if (connectedCableSphere == null)
            {
                setState(TopSocketState.callReceived);
            }
            else
            {
                if (connectedCableSphere.parentCable.channel.GUID == channel.GUID)
                {
                    setState(TopSocketState.pluggedInCorrect);
                }
                else
                {
                    setState(TopSocketState.pluggedInIncorrect);
                }
            }
        }
        else
        {
            // Through setState(idle) this scores the call completed or failed, unless the socket
            // was already idle or pluggedInIdle.
            setState(TopSocketState.idle);
        }
    }

    /// <summary>
    /// Returns at once when the state is unchanged, so repeats play nothing and score nothing;
    /// otherwise it acts on the transition from currentState.
    /// </summary>
    public void setState(TopSocketState stateToSet)
    {
        if (stateToSet != currentState)
        {
            switch (stateToSet)
            {
                // Going back to idle ends the call: from pluggedInCorrect it scores a completed
                // call, from pluggedInIdle none (there was no call), and from any other state a
                // failed one.
                case TopSocketState.idle:

                    if (currentState == TopSocketState.pluggedInCorrect)
                    {
                        AudioManager.instance.Play("connection_successful");
                        IncomingConnectionController.instance.setScoreType(ScoreType.callCompleted);
                    }
                    else if (currentState != TopSocketState.pluggedInIdle)
                    {
                        AudioManager.instance.Play("light_failed_spark");
                        IncomingConnectionController.instance.setScoreType(ScoreType.callFailed);
                    }

                    lightRenderer.material = HayWiresSettings.socketSettings.lightOffMaterial;
                    validationRenderer.material = HayWiresSettings.socketSettings.validationOffMaterial;
                    break;
                
                case TopSocketState.pluggedInIdle:
                    AudioManager.instance.Play("wire_insert_normal");
                    lightRenderer.material = HayWiresSettings.socketSettings.lightOffMaterial;
                    validationRenderer.material = HayWiresSettings.socketSettings.validationOffMaterial;
                    break;

                case TopSocketState.callReceived:
                    AudioManager.instance.Play("light_turn_on");
                    lightRenderer.material = channel.channelSocketMaterial;
                    validationRenderer.material = HayWiresSettings.socketSettings.validationOffMaterial;
                    break;
                
                case TopSocketState.pluggedInCorrect:
                    // Coming straight from idle skips callReceived, so the light-on sound plays
                    // here too.
                    if (currentState == TopSocketState.idle)
                    {
                        AudioManager.instance.Play("light_turn_on");
                    }
                    AudioManager.instance.playRandomConvo();
                    AudioManager.instance.Play("wire_insert_correct");
                    lightRenderer.material = channel.channelSocketMaterial;
                    validationRenderer.material = HayWiresSettings.socketSettings.validationTrueMaterial;
                    break;
                
                case TopSocketState.pluggedInIncorrect:
                    if (currentState == TopSocketState.idle)
                    {
                        AudioManager.instance.Play("light_turn_on");
                    }
                    AudioManager.instance.playRandomConvo();
                    AudioManager.instance.Play("wire_insert_incorrect");
                    lightRenderer.material = channel.channelSocketMaterial;
                    validationRenderer.material = HayWiresSettings.socketSettings.validationFalseMaterial;
                    break;
                
                default:
                    break;
            }
            
            // Stored after the switch because the idle case tests the previous state.
            currentState = stateToSet;
        }
    }

    /// <summary>
    /// Drops the sphere silently, bypassing setConnectedCableSphere's unplug sounds, then clears
    /// the channel, which may end a call.
    /// </summary>
    public void clearSocket()
    {
        connectedCableSphere = null;
        setChannel(null);
    }
}
