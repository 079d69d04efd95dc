/*
 * Moves a gamepad pointer hand each frame, and picks up, holds and slides puzzle tiles with it.
 * While no menu is visible, UpdateScript reads the buttons and the interact trigger.
 * LateUpdateScript then either moves the hand inside the screen margins or, once a movement tile
 * is grabbed, steps that tile along the grid and pulls the hand after it. The interact trigger is
 * read as an analogue axis with edge detection: crossing triggerSensitivity upward grabs or drops
 * the tile under the hand, staying past it for BTN_TIME_UNTIL_HOLD starts an interaction, and
 * falling back below it ends the interaction. selectedMovementTile and selectedInteractTile are
 * the state these paths share, and SetTileSelectedHand keeps the hand tint, highlight, particles
 * and animator triggers in step with them. SetControllerCursorActive clears that state and
 * registers or removes the per-frame callbacks.
 */
using System.Collections;
using UnityEngine;

namespace Briteto
{
    public class ControllerInputCursor : BritetoBehaviour
    {
        public const float INPUT_REPEAT_DELAY_TIME = 0.3f;
        /// <summary>
        /// Seconds the interact trigger must stay past triggerSensitivity before a press becomes a
        /// hold and StartInteraction is tried.
        /// </summary>
        public const float BTN_TIME_UNTIL_HOLD = 0.15f;

        /// <summary>
        /// Compared against the squared length of the stick vector, so a full diagonal push (0.707,
        /// 0.707) gives about 1.0 and moves the tile, while a half push (0.5, 0) gives 0.25 and
        /// does not.
        /// </summary>
        private const float SENSITIVITY_FOR_TILE_MOVEMENT = 0.7f;
        /// <summary>
        /// World depth given to the hand while it roams freely and when a held tile is released.
        /// </summary>
        private const float HAND_Z_VALUE = -10f;
        /// <summary>
        /// Added to the hovered tile's z to place the hover highlight.
        /// </summary>
        private const float TILE_HIGHLIGHT_Z_BUFFER = -2f;

        public static string INPUT_AXIS_NAME_HORIZONTAL = "Horizontal";
        public static string INPUT_AXIS_NAME_VERTICAL = "Vertical";

        /// <summary>
        /// These names are looked up in Unity's Input Manager by Input.GetAxis and
        /// Input.GetButtonDown; they are static but not readonly, so any code can reassign them.
        /// </summary>
        public static string INPUT_AXIS_NAME_MOVE_CURSOR_HORIZONTAL = "MoveCursorHorizontal";

        public static string INPUT_AXIS_NAME_MOVE_CURSOR_VERTICAL = "MoveCursorVertical";

        public static string INPUT_AXIS_NAME_RIGHT_HORIZONTAL = "RightHorizontal";

        public static string INPUT_AXIS_NAME_RIGHT_VERTICAL = "RightVertical";

        public static string INPUT_AXIS_NAME_PAN_HORIZONTAL = "PanHorizontal";

        public static string INPUT_AXIS_NAME_PAN_VERTICAL = "PanVertical";

        public static string INPUT_AXIS_NAME_MOVE_FOX = "MoveFoxHorizontal";

        public static string INPUT_AXIS_NAME_RIGHT_TRIGGER = "RightTrigger";
        public static string INPUT_AXIS_NAME_LEFT_TRIGGER = "LeftTrigger";

        /// <summary>
        /// Read with GetAxis, not as a button, so the trigger's analogue value can be compared with
        /// triggerSensitivity to find presses and releases.
        /// </summary>
        public static string INPUT_AXIS_INTERACT_WITH_TILE = "Interact Tile";

        public static  string INPUT_BUTTON_RESET_ZOOM  = "CenterCamera";

        public static string INPUT_BUTTON_SET_PLAYER_DESTINATION = "SetDestination";

        public static  string INPUT_BUTTON_CANCEL = "Cancel";

        public static  string INPUT_BUTTON_SUBMIT = "Submit";

        public static  string INPUT_BUTTON_OPEN_MENU = "OpenMenu";

        //These are the joypad buttons from "http://docs.unity3d.com/ScriptReference/KeyCode.html" - it appears to have an offset of 350
        public static KeyCode INPUT_CONTROLLER_BTN_A = KeyCode.Joystick1Button0;
        public static KeyCode INPUT_CONTROLLER_BTN_B = KeyCode.Joystick1Button1;
        public static KeyCode INPUT_CONTROLLER_BTN_X = KeyCode.Joystick1Button2;
        public static KeyCode INPUT_CONTROLLER_BTN_Y = KeyCode.Joystick1Button3;

        public static KeyCode INPUT_CONTROLLER_BTN_LB = KeyCode.Joystick1Button4;
        public static KeyCode INPUT_CONTROLLER_BTN_RB = KeyCode.Joystick1Button5;

        public static KeyCode INPUT_CONTROLLER_BTN_START = KeyCode.Joystick1Button7;

        public static string INPUT_AXIS_ZOOM = "Zoom";

        /// <summary>
        /// Animator trigger names for the grab, release and hold animations;
        /// ResetInteractionAnimVariables clears all three before one of them is set.
        /// </summary>
        private static string CURSOR_SELECT_TRIGGER_NAME = "grab";
        private static string CURSOR_RELEASE_TRIGGER_NAME = "release";
        private static string CURSOR_HOLD_TRIGGER_NAME = "hold";

        /// <summary>
        /// Hand tint while a movement tile is grabbed; CURSOR_COLOR restores the tint on release.
        /// </summary>
        public static Color SELECTED_TILE_CURSOR_COLOR = new Color(1f, 1f, 1f, 0.75f);
        public static Color CURSOR_COLOR = Color.white;

        /// <summary>
        /// Receives the grab, release, hold, restart and end triggers.
        /// </summary>
        public Animator ClickerGraphicAnimator = null;

        /// <summary>
        /// Shown only while the hand is over a selectable tile; selectedTileHighlight instead
        /// follows a grabbed tile.
        /// </summary>
        public Transform tileHighlight;
        public Transform selectedTileHighlight;
        /// <summary>
        /// Start moves this under the UI root; its anchoredPosition is set from a screen point just
        /// below the hovered tile.
        /// </summary>
        public RectTransform buttonPrompt;
        public ParticleSystem selectedTileParticles;
        public Renderer handRenderer;

        /// <summary>
        /// Threshold on the interact axis: rising above it counts as a press, falling below it as a
        /// release.
        /// </summary>
        public float triggerSensitivity = 0.2f;

        /// <summary>
        /// Fraction of the screen width and height kept as a margin on each side. Awake converts it
        /// to pixels in screenClamps; on a 1920x1080 screen, 0.08 gives 153.6 by 86.4 pixels.
        /// </summary>
        public Vector2 normalisedScreenPercentageClamps = new Vector2(0.08f, 0.08f);
        [HideInInspector]
        public  Vector2 screenClamps = Vector2.zero;

        /// <summary>
        /// Base speed, multiplied by the player's sensitivity in SetCursorMovementSensitivity. For
        /// example, sensitivity 2 gives a CursorMovementSpeed of 0.5 world units per second at full
        /// stick.
        /// </summary>
        [SerializeField]
        private float movementSpeed = 0.25f;
        public float CursorMovementSpeed
        {
            get; private set;
        }

        /// <summary>
        /// Holds the last value passed to SetControllerCursorActive.
        /// </summary>
        public bool Active
        {
            get; set;
        }

        private FlipperManager flipperManager;
        private Character playerCharacter;
        private UI uiInstance;

        /// <summary>
        /// Tile being slid with the stick; while it is non-null, LateUpdateScript moves the tile
        /// instead of moving the hand freely.
        /// </summary>
        private MovementTile selectedMovementTile;

        /// <summary>
        /// Tile picked under the hand, movement tile or not; a hold calls StartInteraction on it,
        /// and a release or stick input calls EndInteraction.
        /// </summary>
        private BaseTile selectedInteractTile;

        private Camera mainCamera;

        /// <summary>
        /// Seconds the trigger has stayed past the threshold since the last press; it stops growing
        /// once it reaches BTN_TIME_UNTIL_HOLD.
        /// </summary>
        private float holdBtnTimer = 0f;

        /// <summary>
        /// Interact axis value from the previous frame; press and release are found by comparing it
        /// and the current value with triggerSensitivity.
        /// </summary>
        private float lastTriggerValue = 0f;

        private Renderer tileHighlightRenderer;
        private Renderer selectedTileHighlightRenderer;

        /// <summary>
        /// Caches the highlight renderers and hides the highlights, particles and prompt, so
        /// nothing shows until a tile is hovered.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            tileHighlightRenderer = tileHighlight.GetComponent<Renderer>();
            tileHighlightRenderer.enabled = false;

            selectedTileHighlightRenderer = selectedTileHighlight.GetComponent<Renderer>();
            selectedTileHighlightRenderer.enabled = false;

            selectedTileParticles.Stop();
            buttonPrompt.gameObject.SetActive(false);

            //Create an instance of the material and assign it back to the renderers
            handRenderer.material = Instantiate(handRenderer.sharedMaterial);

            // Margins are turned into pixels from the screen size at the time Awake runs.
            screenClamps.x = Screen.width * normalisedScreenPercentageClamps.x;
            screenClamps.y = Screen.height * normalisedScreenPercentageClamps.y;
        }

        /// <summary>
        /// Caches the manager, player, UI and camera. It then applies the saved sensitivity with
        /// saving turned off, so loading the value does not write it back.
        /// </summary>
        public void Start()
        {
            flipperManager = FlipperManager.Instance;
            playerCharacter = flipperManager.PlayerCharacter;
            uiInstance = UI.Instance;
            mainCamera = Camera.main;

            // Passing false keeps the prompt's local values instead of its world placement, so its
            // anchored position is read in the UI's space.
            buttonPrompt.SetParent(uiInstance.transform, false);
            buttonPrompt.localScale = Vector3.one;

            SetCursorMovementSensitivity(SaveGameManager.Active.CursorSensitivity, false);
        }
        private string[] connectedControllers;

        /// <summary>
        /// While it runs, refreshes connectedControllers every ten seconds.
        /// </summary>
        IEnumerator detect()
        {
            while (true)
            {
                connectedControllers = Input.GetJoystickNames();
                yield return new WaitForSeconds(10.0f);
            }
        }

        /// <summary>
        /// Button and trigger handling is skipped while the menu is visible, so lastTriggerValue
        /// keeps its value from before the menu opened.
        /// </summary>
        public override void UpdateScript()
        {
            if (!uiInstance.ScreenMenu.IsMenuVisible)
            {
                UpdateButtonPresses();
            }
        }

        /// <summary>
        /// Each frame runs either tile sliding or free hand movement, never both, chosen by whether
        /// a movement tile is held.
        /// </summary>
        public override void LateUpdateScript()
        {
            if (!uiInstance.ScreenMenu.IsMenuVisible)
            {
                if (null != selectedMovementTile)
                {
                    UpdateSelectedTileMovement();
                }
                else
                {
                    UpdateCursorMovement();
                }
            }
        }

        /// <summary>
        /// Moves the hand by stick input scaled by speed and frame time, clamps it to the margins
        /// in world space and eases toward that point. It then shows the highlight and prompt for
        /// the tile under the clamped target.
        /// </summary>
        private void UpdateCursorMovement()
        {
            // The saved invert option flips only the vertical stick.
            int invert = SaveGameManager.Active.InvertCursorYAxis ? -1 : 1;
            Vector3 inputDirection = new Vector3(Input.GetAxis(INPUT_AXIS_NAME_MOVE_CURSOR_HORIZONTAL),
                                                 Input.GetAxis(INPUT_AXIS_NAME_MOVE_CURSOR_VERTICAL) * invert,
                                                 0f);

            Vector3 currentPos = myTransform.position;
            currentPos += (inputDirection * (CursorMovementSpeed) * Time.deltaTime);

            
            // Corners are recomputed every frame from the current camera. minCorner comes from the
            // margin pixel nearest Unity's bottom-left screen origin, and maxCorner from the
            // opposite corner, so they are the min and max for Clamp.
            Vector3 minCorner = mainCamera.ScreenToWorldPoint(new Vector3(screenClamps.x,
                                                                          screenClamps.y,
                                                                          mainCamera.nearClipPlane));
            Vector3 maxCorner = mainCamera.ScreenToWorldPoint(new Vector3(Screen.width - screenClamps.x,
                                                                          Screen.height - screenClamps.y,
                                                                          mainCamera.nearClipPlane));

            currentPos.x = Mathf.Clamp(currentPos.x,
                                         minCorner.x,
                                         maxCorner.x);
            currentPos.y = Mathf.Clamp(currentPos.y,
                                         minCorner.y,
                                         maxCorner.y);

            // The hand's depth is fixed whatever the input or clamping gives.
            currentPos.z = HAND_Z_VALUE;

            // A Lerp factor of 0.9 covers 90% of the gap each frame: going from x 0 toward a
            // target of 1, the hand reaches 0.9, then 0.99.
            myTransform.position = Vector3.Lerp(myTransform.position,
                                                currentPos,
                                                0.9f);

            if (null != flipperManager.CurrentLevel)
            {
                // The tile lookup uses the clamped target position, not the hand's eased position.
                BaseTile tile = flipperManager.CurrentLevel.WorldPositionToLevelTile(currentPos);

                bool tileIsSelectable = false;

                if (IsTileSelectable(tile))
                {
                    Vector3 tempPos = tile.transform.position;
                    tempPos.z += TILE_HIGHLIGHT_Z_BUFFER;
                    tileHighlight.position = tempPos;

                    // The prompt sits at the screen position of a point one world unit below the
                    // hovered tile.
                    buttonPrompt.anchoredPosition = Camera.main.WorldToScreenPoint(tempPos + new Vector3(0f, -1f, 0f));

                    tileIsSelectable = true;
                }

                // The renderer and the prompt change only when selectability flips. When the hand
                // leaves a selectable tile both are hidden, and the highlight stays where it was
                // last placed.
                if(tileIsSelectable != tileHighlightRenderer.enabled)
                {
                    tileHighlightRenderer.enabled = tileIsSelectable;
                }

                if (tileIsSelectable != buttonPrompt.gameObject.activeSelf)
                {
                    buttonPrompt.gameObject.SetActive(tileIsSelectable);
                }
            }
        }

        /// <summary>
        /// Every frame the stick push passes the threshold, the push is snapped to a grid direction
        /// and handed to MoveTile. The hand and selectedTileHighlight then each ease halfway toward
        /// the tile.
        /// </summary>
        private void UpdateSelectedTileMovement()
        {
            //Now control the selected tile
            Vector3 direction = new Vector3(Input.GetAxis(INPUT_AXIS_NAME_MOVE_CURSOR_HORIZONTAL),
                                            Input.GetAxis(INPUT_AXIS_NAME_MOVE_CURSOR_VERTICAL),
                                            0f);

            if (direction.sqrMagnitude > SENSITIVITY_FOR_TILE_MOVEMENT)
            {
                direction = FlipperManager.CalculateGridDirection(direction);

                selectedMovementTile.MoveTile(direction);
            }

            // The hand follows the tile in x and y but keeps its own depth.
            Vector3 newPos = selectedMovementTile.transform.position;
            newPos.z = myTransform.position.z;

            myTransform.position = Vector3.Lerp(myTransform.position,
                                                newPos,
                                                0.5f);

            // The grabbed-tile highlight sits one unit beyond the tile's z, the opposite sign from
            // the hover highlight's offset.
            newPos.z = selectedMovementTile.transform.position.z + 1;

            // A factor of 0.5 halves the remaining gap each frame, so a 1 unit gap becomes 0.5,
            // then 0.25.
            selectedTileHighlight.position = Vector3.Lerp(selectedTileHighlight.position,
                                                          newPos,
                                                          0.5f);
        }

        /// <summary>
        /// Handles the destination button first, then the interact trigger as a press, hold and
        /// release sequence, then zoom reset and the sideways player move.
        /// </summary>
        private void UpdateButtonPresses()
        {
            // Sets skipAnims on the player's animator at the end of the frame. If the object under
            // the hand has a Character component, the player plays its poke animation; otherwise,
            // when no level intro is playing, the player is sent to the hand's world position.
            if (Input.GetButtonDown(INPUT_BUTTON_SET_PLAYER_DESTINATION))
            {
                HelperFunctions.DoActionAtEndOfFrame(this, () =>
                {
                    playerCharacter.animator.SetBool("skipAnims", true);
                });

                // Picking is done from the hand's screen position.
                GameObject clickedObject = HelperFunctions.ObjectUnderClick(Camera.main.WorldToScreenPoint(myTransform.position));
                if (null != clickedObject && null != clickedObject.GetComponent<Character>())
                {
                    playerCharacter.PlayPokeAnimation();
                }
                else if (!flipperManager.LevelIntroPlaying)
                {
                    playerCharacter.SetEndDestination(myTransform.position, true, false, 3, 3);
                }
            }

            float interactValue = Input.GetAxis(INPUT_AXIS_INTERACT_WITH_TILE);

            // A press means last frame's value was below triggerSensitivity and this frame's is
            // above it; a value exactly equal to the threshold counts as neither. With a threshold
            // of 0.2, going from 0.1 to 0.5 is a press. A press while a tile is held drops it;
            // otherwise it grabs the tile under the hand.
            if (triggerSensitivity > lastTriggerValue && triggerSensitivity < interactValue)
            {
                if (null != selectedMovementTile)
                {
                    // The hand snaps to the dropped tile's full position, including the tile's z.
                    myTransform.position = selectedMovementTile.transform.position;
                    SetTileSelectedHand(false);

                    selectedMovementTile = null;
                    selectedInteractTile = null;
                }
                else if (null != selectedInteractTile)
                {
                    myTransform.position = selectedInteractTile.transform.position;
                    SetTileSelectedHand(false);

                    selectedInteractTile = null;
                    selectedMovementTile = null;
                }
                else
                {
                    // Any tile under the hand becomes selectedInteractTile, with no
                    // IsTileSelectable check here. Only a MovementTile also becomes
                    // selectedMovementTile and switches the hand to its grabbed look.
                    BaseTile tile = null != flipperManager.CurrentLevel ? flipperManager.CurrentLevel.WorldPositionToLevelTile(myTransform.position) : null;
                    // Unity's bool conversion is false both for null and for a destroyed object.
                    if (tile)
                    {
                        if (tile.GetComponent<MovementTile>())
                        {
                            //Allow the tile to be held down and moved
                            selectedMovementTile = tile.GetComponent<MovementTile>();
                            SetTileSelectedHand(true);
                        }

                        selectedInteractTile = tile;

                        tileHighlightRenderer.enabled = false;
                        buttonPrompt.gameObject.SetActive(false);
                    }
                }

                // The hold timer restarts on every press, whether the press grabbed or dropped a
                // tile.
                holdBtnTimer = 0f;
            }
            else if (triggerSensitivity < interactValue)
            {
                if (holdBtnTimer < BTN_TIME_UNTIL_HOLD)
                {
                    holdBtnTimer += Time.deltaTime;
                    if (holdBtnTimer >= BTN_TIME_UNTIL_HOLD && null != selectedInteractTile)
                    {
                        // A refused interaction clears selectedInteractTile, so later stick input
                        // or a release no longer ends it; a grabbed movement tile stays selected.
                        if (selectedInteractTile.StartInteraction(selectedInteractTile.transform.position))
                        {
                            ResetInteractionAnimVariables();
                            ClickerGraphicAnimator.SetTrigger(CURSOR_HOLD_TRIGGER_NAME);
                        }
                        else
                        {
                            selectedInteractTile = null;
                        }
                    }
                }
                else
                {
                    // Once the hold has started, any non-zero stick input ends the interaction. A
                    // grabbed movement tile is kept, and its grabbed look is applied again, which
                    // fires the grab trigger once more.
                    Vector3 inputDirection = new Vector3(Input.GetAxis(INPUT_AXIS_NAME_MOVE_CURSOR_HORIZONTAL),
                                                         Input.GetAxis(INPUT_AXIS_NAME_MOVE_CURSOR_VERTICAL), 0f);

                    if (inputDirection != Vector3.zero && null != selectedInteractTile)
                    {
                        selectedInteractTile.EndInteraction(null);
                        selectedInteractTile = null;

                        if (null != selectedMovementTile)
                        {
                            SetTileSelectedHand(true);
                        }
                        else
                        {
                            SetTileSelectedHand(false);
                        }
                    }
                }
            }
            else if (triggerSensitivity < lastTriggerValue && triggerSensitivity > interactValue)
            {
                //Trigger has been released
                if (null != selectedInteractTile)
                {
                    selectedInteractTile.EndInteraction(null);
                    selectedInteractTile = null;
                }

                if (holdBtnTimer >= BTN_TIME_UNTIL_HOLD)
                {
                    SetTileSelectedHand(false);

                    if (null != selectedMovementTile)
                    {
                        Vector3 newPos = selectedMovementTile.transform.position;
                        newPos.z = HAND_Z_VALUE;
                        // The hand jumps to the released tile at the roaming depth.
                        transform.position = newPos;
                    }

                    selectedMovementTile = null;
                }
            }
            // Stored every frame, not just on a press or release, so the next frame compares
            // against this frame's value.
            lastTriggerValue = interactValue;


            if (Input.GetButtonDown(INPUT_BUTTON_RESET_ZOOM))
            {
                // Reset zoom runs the handlers attached to the HUD zoom button's click.
                uiInstance.ScreenHUD.BtnZoom.onClick.Invoke();
            }

            float moveFoxAxis = Input.GetAxis(INPUT_AXIS_NAME_MOVE_FOX);

            // Any non-zero value on this axis asks for a move, but only while the player is in
            // STATE_READY; the sign of the axis picks left or right.
            if (Mathf.Abs(moveFoxAxis) > 0f)
            {
                if (playerCharacter.State == Character.STATE_READY)
                {
                    SetPlayerDestinationAdjacent(moveFoxAxis);
                }
            }
        }

        /// <summary>
        /// Targets a point 2 units times the axis value to the side of the player and 1 unit up.
        /// From (4, 0), axis -1 gives (2, 1), while a half push of 0.5 gives only (5, 1).
        /// </summary>
        private void SetPlayerDestinationAdjacent(float direction)
        {
            Vector3 destination = playerCharacter.transform.position;
            destination.x += FlipperLevelManager.TILE_SIZE * direction;
            destination.y += 1f;

            HelperFunctions.DoActionAtEndOfFrame(this, () =>
            {
                playerCharacter.animator.SetBool("skipAnims", true);
            });

            playerCharacter.SetEndDestination(destination, false, true, -1, 3);
        }

        /// <summary>
        /// Ends any interaction and drops any held tile before switching, so no tile stays grabbed
        /// through an activation change. Deactivating with removeUpdate false leaves the per-frame
        /// callbacks registered.
        /// </summary>
        public void SetControllerCursorActive(bool active, bool removeUpdate = true)
        {
            if (null != selectedInteractTile)
            {
                selectedInteractTile.EndInteraction(null);
                selectedInteractTile = null;
            }

            if (null != selectedMovementTile)
            {
                SetTileSelectedHand(false);
                selectedMovementTile = null;
            }

            tileHighlightRenderer.enabled = false;
            buttonPrompt.gameObject.SetActive(false);

            // Both triggers are cleared first, so one left pending from an earlier call cannot
            // fire after the new one.
            ClickerGraphicAnimator.ResetTrigger("restart");
            ClickerGraphicAnimator.ResetTrigger("end");
            ClickerGraphicAnimator.SetTrigger(active ? "restart" : "end");
            Active = active;

            if (active)
            {
                EnableUpdates(true);

                // While a menu is open, the restart trigger is cleared again and UI focus moves to
                // a menu button chosen by game state, instead of the hand being recentred.
                if (uiInstance.ScreenMenu.IsMenuVisible)
                {
                    ClickerGraphicAnimator.ResetTrigger("restart");

                    UI.SelectedObject = null;
                    switch (flipperManager.State)
                    {
                        case FlipperManager.GameState.LEVELSELECT:
                            uiInstance.ScreenMenu.ButtonCutscene.Select();
                            break;
                        case FlipperManager.GameState.WORLDSELECT:
                            uiInstance.ScreenMenu.ButtonRestoreTransactions.Select();
                            break;
                        default:
                            uiInstance.ScreenMenu.ButtonRestart.Select();
                            break;
                    }
                }
                else
                {
                    // Puts the hand back on its parent's origin.
                    myTransform.localPosition = Vector3.zero;
                }
            }
            else if (removeUpdate)
            {
                EnableUpdates(false);
            }
        }

        /// <summary>
        /// Sets the hand tint, the grabbed-tile highlight, the particles and the grab or release
        /// trigger from one flag. Callers pass false even when nothing was grabbed, and that still
        /// fires the release trigger.
        /// </summary>
        private void SetTileSelectedHand(bool tileSelected)
        {
            if (tileSelected)
            {
                // Writes to the material copy made in Awake, not to sharedMaterial.
                handRenderer.material.color = SELECTED_TILE_CURSOR_COLOR;
            }
            else
            {
                handRenderer.material.color = CURSOR_COLOR;
            }

            selectedTileHighlightRenderer.enabled = tileSelected;

            ResetInteractionAnimVariables();

            if (tileSelected)
            {
                selectedTileParticles.Play();

                ClickerGraphicAnimator.SetTrigger(CURSOR_SELECT_TRIGGER_NAME);
            }
            else
            {
                selectedTileParticles.Stop();

                ClickerGraphicAnimator.SetTrigger(CURSOR_RELEASE_TRIGGER_NAME);
            }
        }

        /// <summary>
        /// Returns false for null and for any type outside the listed cases. Within this class it
        /// decides only whether the hover highlight and prompt show.
        /// </summary>
        private bool IsTileSelectable(BaseTile tile)
        {
            bool tileSelectable = false;
            if (null != tile)
            {
                switch(tile.Type)
                {
                    case BaseTile.TileType.Flip:
                    case BaseTile.TileType.Counter:
                    case BaseTile.TileType.Horizontal:
                    case BaseTile.TileType.Vertical:
                    case BaseTile.TileType.Up:
                    case BaseTile.TileType.Down:
                    case BaseTile.TileType.Left:
                    case BaseTile.TileType.Right:
                    case BaseTile.TileType.MovableStone:
                    case BaseTile.TileType.Bomb:
                    case BaseTile.TileType.Platform:
                    case BaseTile.TileType.Slide:
                    case BaseTile.TileType.Rail:
                    case BaseTile.TileType.ConduitMovable:
                    case BaseTile.TileType.ConduitSource:
                    case BaseTile.TileType.TeleporterEnd:
                    case BaseTile.TileType.PlatformCounter:
                        tileSelectable = true;
                        break;
                }
            }

            return tileSelectable;
        }

        /// <summary>
        /// Speed is the sensitivity times the serialized base: 1.5 times 0.25 gives 0.375. Start
        /// passes false so that applying the loaded value does not save it again.
        /// </summary>
        public void SetCursorMovementSensitivity(float sensitivity, bool saveSensitivity = true)
        {
            CursorMovementSpeed = sensitivity * movementSpeed;

            if (saveSensitivity)
            {
                SaveGameManager.Active.CursorSensitivity = sensitivity;
            }
        }

        /// <summary>
        /// Adds or removes the Update and LateUpdate callbacks together, so button handling and
        /// movement always switch on and off as a pair.
        /// </summary>
        protected void EnableUpdates(bool enabled)
        {
            if (enabled)
            {
                BritetoBehaviourManager.AddUpdate(this);
                BritetoBehaviourManager.AddLateUpdate(this);
            }
            else
            {
                BritetoBehaviourManager.RemoveUpdate(this);
                BritetoBehaviourManager.RemoveLateUpdate(this);
            }
        }

        /// <summary>
        /// Clears all three triggers, so one set earlier and not yet used does not play after the
        /// one about to be set.
        /// </summary>
        private void ResetInteractionAnimVariables()
        {
            ClickerGraphicAnimator.ResetTrigger(CURSOR_SELECT_TRIGGER_NAME);
            ClickerGraphicAnimator.ResetTrigger(CURSOR_RELEASE_TRIGGER_NAME);
            ClickerGraphicAnimator.ResetTrigger(CURSOR_HOLD_TRIGGER_NAME);
        }

        /// <summary>
        /// Left empty, so enabling or disabling the component does not run the base class's
        /// OnEnable or OnDisable; update registration here goes through EnableUpdates.
        /// </summary>
        protected override void OnEnable()
        {
        }

        protected override void OnDisable()
        {
        }
    }
}
