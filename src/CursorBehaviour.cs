/*
 * Runs a per-frame state machine over GameState that turns mouse releases into cable and diary
 * actions. In handFree, a left release over handFreeLayerMask grabs a CableGrabSphere or opens an
 * active Diary. In cableInHand, the grabbed sphere follows the ray hit each frame, a left release
 * on a free TopSocket plugs it in, and a right release drops it. In menu, a left release off the
 * UI or a right release hides the diary. Every transition goes through setCurrentState, which
 * clears the grabbed sphere when entering handFree or menu.
 */
using UnityEngine;

public class CursorBehaviour : MonoBehaviour
{
    [ReadOnly]
    public GameState currentState;

    [HideInInspector]
    public CableGrabSphere currentlyGrabbedCableSphere;

    public static CursorBehaviour instance;
    UnityEngine.EventSystems.EventSystem mainEventSystem;

    public LayerMask cableInHandLayerMask;
    
    public LayerMask cableInHandClickLayerMask;
    public LayerMask handFreeLayerMask;
    public LayerMask menuLayerMask;

    Camera mainCam;

	private void Awake()
	{
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // Destroy(this) removes only this component, and the method still goes on to set
            // mainCam.
            Destroy(this);
        }
        mainCam = Camera.main;
    }

	private void Start()
	{
		// The event system is read here and used only in the menu state to tell UI clicks from
		// clicks on the scene.
		mainEventSystem = UnityEngine.EventSystems.EventSystem.current;
    }


	private void Update()
	{
        DoRaycast();
    }

    public void DoRaycast() {
        bool mouseUp = Input.GetMouseButtonUp(0);
        bool mouseDown = Input.GetMouseButtonDown(0);
        bool rMouseUp = Input.GetMouseButtonUp(1);
        bool rMouseDown = Input.GetMouseButtonDown(1);


        //Creating the ray once, as it is used by the raycasts below
        Ray raycast = mainCam.ScreenPointToRay(Input.mousePosition);

        if (currentState == GameState.cableInHand)
        { 
            RaycastHit hit;
            // QueryTriggerInteraction.Collide lets the ray hit trigger colliders, such as the
            // trigger collider a CableGrabSphere creates.
            if (Physics.Raycast(raycast, out hit, Mathf.Infinity, cableInHandLayerMask, QueryTriggerInteraction.Collide)) {
                if (currentlyGrabbedCableSphere != null)
                {
                    currentlyGrabbedCableSphere.MoveToPosition(hit.point);
                }
            }

            if (mouseUp) {
                RaycastHit hitClick;
                if (Physics.Raycast(raycast, out hitClick, Mathf.Infinity, cableInHandClickLayerMask, QueryTriggerInteraction.Collide))
                {
                    if (currentlyGrabbedCableSphere != null)
                    {
                        TopSocket foundSocket = hitClick.collider.GetComponent<TopSocket>();
                        // A socket that already holds a cable is skipped, so the cable stays in
                        // hand and the state does not change.
                        if (foundSocket != null && foundSocket.connectedCableSphere == null) {
                            // SetGrabbed(false) is not called here, so the terminal body stays
                            // kinematic, held at the socket position, while setCurrentState drops
                            // the reference.
                            currentlyGrabbedCableSphere.joinToTopSocket(foundSocket);
                            //Go Back to the default state
                            setCurrentState(GameState.handFree);
                        }
                    }                    
                }
            }

            if (rMouseUp)
            {
                //we want to deselct, and set the cable to being able to be grabbed again..
                if (currentlyGrabbedCableSphere != null)
                {
                    // SetGrabbed(false) also frees any TopSocket the sphere was plugged into and
                    // makes the terminal body dynamic again.
                    currentlyGrabbedCableSphere.SetGrabbed(false);
                }
                setCurrentState(GameState.handFree);
            }
        }
        else if (currentState == GameState.handFree)
        {
            if (mouseUp)
            {
                RaycastHit hitClick;
                if (Physics.Raycast(raycast, out hitClick, Mathf.Infinity, handFreeLayerMask, QueryTriggerInteraction.Collide))
                {
                    // A sphere should already be cleared in handFree, so a leftover one only logs
                    // a warning and nothing is grabbed.
                    if (currentlyGrabbedCableSphere == null)
                    {
                        CableGrabSphere foundSphere = hitClick.collider.GetComponent<CableGrabSphere>();
                        if (foundSphere != null)
                        {
                            foundSphere.SetGrabbed(true);
                            currentlyGrabbedCableSphere = foundSphere;
                            //change state
                            setCurrentState(GameState.cableInHand);
                        }
                        else {
							//We have clicked on the diary instead
							Diary diary = hitClick.collider.GetComponent<Diary>();
							if (diary != null && diary.isActive) {
								diary.setShowing(true);
								//change state
								setCurrentState(GameState.menu);
							}
                        }
                    }
                    else
                    {
                        Debug.LogWarning("Cable grabbed already, weird scenario detected");
                    }
                }
            }
        }
        
        else if (currentState == GameState.menu) {
            // A left release over a UI element is left to the diary's own UI and does not close
            // it.
            if (!mainEventSystem.IsPointerOverGameObject())
            { 
                if (mouseUp)
                {
                    Diary.instance.setShowing(false);//Hide the diary
                    setCurrentState(GameState.handFree);
                }
            }
            // When the left button is also released this frame, the right release is ignored, so
            // the diary is hidden at most once per frame.
            if (!mouseUp) {
                if (rMouseUp) { 
                    Diary.instance.setShowing(false);
                    setCurrentState(GameState.handFree);
                }
            }
        }
    }


    /// <summary>
    /// Entering cableInHand keeps the selection, because the grab path sets
    /// currentlyGrabbedCableSphere before switching.
    /// </summary>
    public void setCurrentState(GameState nextState) {
        switch (nextState) { 
            case GameState.menu:
                ClearSelection();
                break;

            case GameState.handFree:
                ClearSelection();

                break;
            case GameState.cableInHand:
                break;
        }

        currentState = nextState;
    }

    public void ClearSelection()
    {
        if (currentlyGrabbedCableSphere != null)
        {
            currentlyGrabbedCableSphere = null;
        }
    }

    /// <summary>
    /// Any value outside the three handled states falls back to handFreeLayerMask.
    /// </summary>
    public LayerMask maskForState(GameState state) { 
        switch (state) { 
            case GameState.menu:
                return menuLayerMask;
            case GameState.handFree:
                return handFreeLayerMask;
            case GameState.cableInHand:
                return cableInHandLayerMask;
        }
        return handFreeLayerMask;
    }

    /// <summary>
    /// ContextMenu adds these entries to the component's inspector menu so the state can be forced
    /// from the editor.
    /// </summary>
    [ContextMenu("Force State set to Menu")]
    public void forceSetMenu() {
        setCurrentState(GameState.menu);
    }

	[ContextMenu("Force State set to hand Free")]
	public void forceSetFree()
	{
		setCurrentState(GameState.handFree);
	}

}
