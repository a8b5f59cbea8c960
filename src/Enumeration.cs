using UnityEngine;
/// <summary>
/// Enumerations used through our Systems.
/// Also typedefs commonly used systems
/// </summary>
public enum Ch_Cond_Const
{
    /// <summary>
    /// Members take implicit values in declaration order, from CC_REQ_BYOR 0 to
    /// CC_REQ_MULTIPLE_PARTS 16. Add new conditions only at the end, because inserting or removing
    /// one renumbers every member after it.
    /// </summary>
    CC_REQ_BYOR,
    CC_REQ_PART,
    /// <summary>
    /// The redundant_ entries hold their places in the numbering. Removing any of them would shift
    /// CC_REQ_MIN_LVL from 6 and CC_REQ_NO_UP from 9, and every later member with them.
    /// </summary>
    redundant_CC_REQ_MIN_HPS,   // We will keep it here to be safe.  Min HP was not in JSON, so we started the values here as 2.
    redundant_CC_REQ_COL,
    redundant_CC_REQ_PSTYLE,    
    redundant_CC_REQ_MAX_HPS,
    CC_REQ_MIN_LVL,
    redundant_CC_REQ_RATING,
    redundant_CC_REQ_STAGE,
    CC_REQ_NO_UP,
    CC_REQ_ANY_ROBO,
    CC_REQ_ROBO,
    CC_REQ_TIER,
    CC_REQ_SPECIFIC_ELEMENTROBO,
	CC_REQ_ANY_ELEMENTROBO,
    CC_REQ_NO_OF_PART_OF_ELEMENTS,
	CC_REQ_MULTIPLE_PARTS
};

/// <summary>
/// Implicit values run from FM_PL_HP_REDU 0 to FM_ALL_SP_DM_ICR 9. Put new modifiers after the last
/// one so the existing numbers stay where they are.
/// </summary>
public enum Ch_FtMod_Const
{
    FM_PL_HP_REDU,
    FM_OPPO_HP_HEAL,
    FM_PL_DMG_DCR,
    FM_OPPO_DMG_INCR,
    FM_PL_SP_REGEN_DCR,
    FM_DEFEAT_OPPO_IN_TIME,
    FM_OPPO_SP_REGEN_INCR,
    FM_PL_SP_DIS,
    FM_ALL_SP_DM_DCR,
    FM_ALL_SP_DM_ICR,
};

/// <summary>
/// Implicit values run from RW_DEFEAT_OPPO_IN_TIME 0 to RW_WIN_FIGHT 22. Inserting a reward
/// anywhere but after RW_WIN_FIGHT renumbers every reward below it.
/// </summary>
public enum Ch_FtRw_Const
{
    RW_DEFEAT_OPPO_IN_TIME,
    RW_USE_SP_X_OPPO_HP_Y,
    RW_USE_SP_X_Y_TIMES,
    RW_USE_SP_X_TO_FINISH,
    RW_USE_SP_X_MISS_Y_TIMES,
    RW_SURVIVE,
    RW_TAKE_NO_DAMAGE,
    RW_BLOCK_X_TIMES,
    RW_BLOCK_X_SUCCESSFULLY_TIMES,
    RW_BLOCK_SPECIAL_X_TIMES,
    RW_DODGE_OPPO_SP_X_TIMES,
    RW_COUNTER_OPPO_X_TIMES,
    RW_HATK_TO_FINISH,
    RW_HATK_MAX_X_TIMES,
    RW_HATK_MIN_X_TIMES,
    RW_LATK_TO_FINISH,
    RW_LATK_MAX_X_TIMES,
    RW_LATK_MIN_X_TIMES,
    RW_MISS_HATK_X_TIMES,
    RW_MISS_LATK_X_TIMES,
    RW_DEFEAT_OPPO_X_HP_REMAIN,
    RW_NO_SPECIAL_USED,
    RW_WIN_FIGHT,
};

public enum Ch_UCond_Const
{
    /// <summary>
    /// NONE is 0, so a field of this type that is never assigned reads as NONE.
    /// </summary>
    NONE,
    CC_UC_CROSS_TIER,
    CC_UC_OWN_ROBOT,
    CC_UC_EQUIP_ROBOT,
    CC_UC_EQUIP_BYOR
};

public enum CrowdState
{
    cs_Idle,
    cs_Cheering, 
    cs_HyperCheering,
    cs_Disappointed,
    /// <summary>
    /// cs_TotalStates is not a state. It is the count of the states above it, 4, so it must stay
    /// last and new states go before it.
    /// </summary>
    cs_TotalStates
};

public enum CrowdSupportedTeams
{
    cst_Team1,
    cst_Team2,
    /// <summary>
    /// cs_TotalTeams counts the teams above it, 2, and must stay the final member.
    /// </summary>
    cs_TotalTeams
};

public enum BUILDTYPE
{
    BUILDTYPE_WITHAB,
    BUILDTYPE_WITHOUTAB
};

public enum GameState
{
	/// <summary>
	/// Init is 0, so it is also the value of a GameState that is never assigned.
	/// </summary>
	Init,
	Fight_With_AI,
    GamePaused,
    Win_Animation,
	Tier_Victory_Scene,
	GameOver,
	GetIn_GetOut
}

public enum CharacterState
{
	None,
    //LOOP_ANIMS
	Stance,
	Forward,
    LeftForwardFar,
    RightForwardFar,
	Backward,
	DashForward,
	DashBackward,	
	DodgeLeft,	
	DodgeRight,	
	ForwardBlock,	
	BackwardBlock,
    GetUp,
    FallDown,
    Corpse,
    WeakStance,
    GetIn,
    GetOutChest,
    GetOutBack,
    GetOut,    
	//STRIKES
	LeftPunch,
	RightPunch,
	LeftUppercut,
	RightHook,
	LowerLeftHook,
	RightLowercut,
	DoubleUppercut,
	AggressiveRightPunch,
	PowerfulRightHook,
	PowerfulTurbo,
    //BLOCK REACTIONS
    UpperBlock,        
    LeftPunchBlockReaction,
    RightPunchBlockReaction,
    LeftUppercutBlockReaction,
    RightHookBlockReaction,    
    LowerLeftHookBlockReaction,
    RightLowercutBlockReaction,
    DoubleUppercutBlockReaction,
    AggressiveRightPunchBlockReaction,
    PowerfulRightHookBlockReaction,
    //ACTUAL REACTIONS
    LeftPunchReaction,
    RightPunchReaction,
    LeftUppercutReaction,
    RightHookReaction,
    LowerLeftHookReaction,
    RightLowercutReaction,
    DoubleUppercutReaction,
    AggressiveRightPunchReaction,
    PowerfulRightHookReaction,
    PowerfulTurboReaction,
	Knockdown,
	InfightTaunt,
	Intro,
	Win,
	//SPECIAL_MOVES
	SpecialMove1,
	SpecialMove1Fail,
	SpecialMove2,
	SpecialMove2Fail,
	SpecialMove3,
	SpecialMove3Fail,
	RipOff,
	RipOffFail,
    //SPECIAL MOVE REACTIONS
    SpecialMove1Reaction,
    SpecialMove1BlockReaction,
    SpecialMove2Reaction,
    SpecialMove2BlockReaction,
    SpecialMove3Reaction,
    SpecialMove3BlockReaction,
    RipOffReaction,
    //EVERYTHING BELOW IS FOR THE SAKE OF COUNTING
    Last
}

public enum CrowdSoundEffect
{
	/// <summary>
	/// NoSound is -1, which makes Crowd_Intro 0. An unassigned CrowdSoundEffect therefore reads as
	/// Crowd_Intro, not NoSound.
	/// </summary>
	NoSound = -1,
	Crowd_Intro,	
	Crowd_Ingame,
	Crowd_Chant
}

public enum COLOR_PACK_ID
{
    /// <summary>
    /// DEFAULT_COLOR is -1, so the common packs count from 0: COMMON_COLOR_PACK_1 is 0 and
    /// COMMON_COLOR_PACK_15 is 14. An unassigned COLOR_PACK_ID reads as COMMON_COLOR_PACK_1, not
    /// DEFAULT_COLOR.
    /// </summary>
    DEFAULT_COLOR = -1,
    COMMON_COLOR_PACK_1,
    COMMON_COLOR_PACK_2,
    COMMON_COLOR_PACK_3,
    COMMON_COLOR_PACK_4,
    COMMON_COLOR_PACK_5,
    COMMON_COLOR_PACK_6,
    COMMON_COLOR_PACK_7,
    COMMON_COLOR_PACK_8,
    COMMON_COLOR_PACK_9,
    COMMON_COLOR_PACK_10,
    COMMON_COLOR_PACK_11,
    COMMON_COLOR_PACK_12,
    COMMON_COLOR_PACK_13,
    COMMON_COLOR_PACK_14,
    COMMON_COLOR_PACK_15,
    /// <summary>
    /// Premium packs restart at 100, so PREMIUM_COLOR_PACK_n is 99 + n; for example,
    /// PREMIUM_COLOR_PACK_30 is 129. Common packs appended above this line would reach 100 and
    /// collide with PREMIUM_COLOR_PACK_1, and C# accepts duplicate enum values without complaint.
    /// </summary>
    PREMIUM_COLOR_PACK_1 = 100,
    PREMIUM_COLOR_PACK_2,
    PREMIUM_COLOR_PACK_3,
    PREMIUM_COLOR_PACK_4,
    PREMIUM_COLOR_PACK_5,
    PREMIUM_COLOR_PACK_6,
    PREMIUM_COLOR_PACK_7,
    PREMIUM_COLOR_PACK_8,
    PREMIUM_COLOR_PACK_9,
    PREMIUM_COLOR_PACK_10,
    PREMIUM_COLOR_PACK_11,
    PREMIUM_COLOR_PACK_12,
    PREMIUM_COLOR_PACK_13,
    PREMIUM_COLOR_PACK_14,
    PREMIUM_COLOR_PACK_15,
    PREMIUM_COLOR_PACK_16,
    PREMIUM_COLOR_PACK_17,
    PREMIUM_COLOR_PACK_18,
    PREMIUM_COLOR_PACK_19,
    PREMIUM_COLOR_PACK_20,
    PREMIUM_COLOR_PACK_21,
    PREMIUM_COLOR_PACK_22,
    PREMIUM_COLOR_PACK_23,
    PREMIUM_COLOR_PACK_24,
    PREMIUM_COLOR_PACK_25,
    PREMIUM_COLOR_PACK_26,
    PREMIUM_COLOR_PACK_27,
    PREMIUM_COLOR_PACK_28,
    PREMIUM_COLOR_PACK_29,
    PREMIUM_COLOR_PACK_30
}

public enum ISD_PlistValueTypes {
	String,
	Integer,
	Float,
	Boolean,
	Array,
	Dictionary
}

public enum ANALOG_STATE
{
    /// <summary>
    /// NULL is 0, the value of an unassigned ANALOG_STATE. The remaining members run
    /// counter-clockwise from RIGHT in 45 degree steps, from RIGHT 1 to RIGHT_DOWN 8.
    /// </summary>
    NULL,
    RIGHT,
    RIGHT_UP,
    UP,
    LEFT_UP,
    LEFT,
    LEFT_DOWN,
    DOWN,
    RIGHT_DOWN,
};

public enum GameControllerDpadDirn
{
    /// <summary>
    /// This uses the same counter-clockwise order as ANALOG_STATE but in four steps, so the numbers
    /// differ. UP is 2 here and 3 there, and LEFT is 3 here and 5 there. Map between the two by
    /// name, never by casting the integer.
    /// </summary>
    NULL,
    RIGHT,
    UP,
    LEFT,
    DOWN,
};

//IOS PLUGINS
public enum ISN_Bool {
    /// <summary>
    /// Yes is 0 and No is 1, the reverse of the usual bool-to-int mapping. Casting a bool or a 0/1
    /// flag straight to ISN_Bool flips its meaning, and an unassigned value reads as Yes.
    /// </summary>
    Yes,
    No
};

public enum ISN_InAppType {
    Consumable,
    NonConsumable                
}            

public enum ISN_ImageSource {
    Library = 0,
    Album = 1,
    Camera = 2
};  

public enum IOSDateTimePickerMode {
    /// <summary>
    /// Values start at 1, so 0, the default of an unassigned field, is not a named mode.
    /// </summary>
    Time = 1,
    Date = 2,
    DateAndTime = 3,
    CountdownTimer = 4  
};

public enum IOSGalleryLoadImageFormat {
    PNG = 0,
    JPEG = 1
};                    

public enum ISN_InterfaceIdiom {
    /// <summary>
    /// Undefined is -1 while Phone is 0, so an unassigned ISN_InterfaceIdiom reads as Phone rather
    /// than Undefined.
    /// </summary>
    Phone,
    Pad,
    Undefined = -1
};

public enum IOSDialogResult {
    YES = 0,
    NO = 1,
    RATED = 2,
    REMIND = 3,
    DECLINED = 4
};


public enum GK_InviteRecipientResponse
{
	Accepted = 0,
	Declined = 1,
	Failed = 2,
	Incompatible = 3,
	UnableToConnect = 4,
	NoAnswer = 5
};

public enum GK_MatchSendDataMode
{
	RELIABLE = 0, //A reliable packet to send data
	UNRELIABLE = 1
};  

public enum GK_TurnBasedMatchStatus
{
	Unknown = 0,
	Open = 1,
	Ended = 2,
	Matching = 3
};

public enum GK_TurnBasedParticipantStatus
{
	Unknown = 0,
	Invited = 1,
	Declined = 2,
	Matching = 3,
	Active = 4,
	Done = 5
};


public enum GK_PhotoSize
{
	GKPhotoSizeSmall = 0,
	GKPhotoSizeNormal = 1
};

public enum GK_MatchType
{
	TurnBased = 0,
	RealTime = 1
};

public enum GK_TimeSpan
{
	TODAY = 0,
	WEEK = 1,
	ALL_TIME = 2
};

public enum GK_CollectionType
{
	/// <summary>
	/// The members are declared out of numeric order: FRIENDS is 0 and GLOBAL is 1. An unassigned
	/// GK_CollectionType is therefore FRIENDS.
	/// </summary>
	GLOBAL = 1,
	FRIENDS= 0
};

public enum GK_PlayerConnectionState
{
	Unknown = 0,
	Connected = 1,
	Disconnected = 2
};

public enum ISN_SoomlaAction {
    UPDATE_STATUS = 0,
    UPDATE_STORY = 1,
    UPLOAD_IMAGE = 2,
    GET_CONTACTS = 3,
    GET_FEED = 4
}
    
public enum ISN_SoomlaEvent { 
    /// <summary>
    /// Values start at 1, so the default 0 has no name.
    /// </summary>
    STARTED  = 1,
    FINISHED = 2,
    CANCELLED = 3,
    FAILED = 4
}

public enum IronSourceBannerPosition
{
    /// <summary>
    /// Values start at 1, so the default 0 is neither position.
    /// </summary>
    TOP = 1,
    BOTTOM = 2
}

// DRAGDROP
// ========

/// <summary>
/// Describes the state of the drag/drop process.  See the EZDragDropParams class for more
/// information as it related to a particular drag drop element.
/// </summary>
public enum EZDragDropEvent
{
    /// <summary>
    /// Called on the first frame of a drag process
    /// </summary>
    Begin,
    /// <summary>
    /// Called on subsequent update calls of the drag process
    /// </summary>
    Update,
    /// <summary>
    /// Called when the source is near a target*
    /// </summary>
    DragEnter,
    /// <summary>
    /// Called when the source is no longer near a target*
    /// </summary>
    DragExit,
    /// <summary>
    /// Called when the drag process is cancelled, but before it is reset*
    /// </summary>
    Cancelled,
    /// <summary>
    /// Called after the drag process has been cancelled and reset*
    /// </summary>
    CancelDone,
    /// <summary>
    /// Called when the drag process is at its end and the source has been dropped*
    /// </summary>
    Dropped
}
public delegate void EZDragDropDelegate( EZDragDropParams parms );

//INPUTDELEGATE
// =============
public delegate void EZInputDelegate( ref POINTER_INFO ptr );
public delegate void EZValueChangedDelegate( IUIObject obj );
public delegate void EZKeyboardCommitDelegate( IKeyFocusable control );

//USECAMERA
// =========

/// <summary>
/// Common interface for objects that render through a camera
/// </summary>
public interface IUseCamera
{
    void SetCamera();
    void SetCamera( Camera c );
    Camera RenderCamera
    {
        get;
        set;
    }
}

/// <summary>
/// Camera rendering modes
/// </summary>
public enum RenderMode
{
    Override,
    Nested,
    Auto,
    ManualRenderTexture,
    UnityGUI
}

/// <summary>
/// NONE is set to 0 explicitly, so MOVES through UPGRADE take 1 to 4 and an unassigned value reads
/// as NONE.
/// </summary>
public enum FreeRewardType: int
{
	NONE = 0,
	MOVES,
	PAINT,
	BOOST, 
	UPGRADE
}

//NGUI
// ====

/// <summary>
/// States for a button.  Make sure to update the corresponding arrays to
/// setup proper paths for each texture file in the Inspector
/// </summary>
public enum ActionButtonState
{
    Normal,
    Active,
    Disabled
}

public delegate void LoadAssetDelegate(string assetPath, System.Type t, TextureImporterSettings i);
public delegate void SaveAssetDelegate(string assetPath, UnityEngine.Object o);
public delegate string PathFromGUIDDelegate(string guid);
public delegate string GUIDFromPathDelegate(string guid);

//DYNAMIC SPRITE ATLAS
// ====================

/// <summary>
/// Common interface applied to all atlas frames that support
/// a variably timed series of frames
/// 
/// The actual sprite mesh is stored in a private member variable
/// of the TextureAnim class that can be linked to this.
/// </summary>
public interface ISpriteAnimatable
{
    bool StepAnim( float time );
    /// <summary>
    /// prev and next link implementers in both directions, in the same way
    /// IEZLinkedListItem&lt;T&gt; does, but typed to this interface.
    /// </summary>
    ISpriteAnimatable prev
    {
        set;
        get;
    }
    ISpriteAnimatable next
    {
        set;
        get;
    }
}
/// <summary>
/// Common interface applied to all mesh objects stored
/// in a sprite manager.  This varies from ISpritePackable
/// as the ISpritePackable interface provides access to
/// the prefab on which renders are based.  The SpriteMesh
/// however is actually a member variable of said prefab
/// and is actually used to construct the necessary vertices,
/// UVs and secondary UVs for use in a texture atlas.
/// </summary>
public interface ISpriteMesh
{
    /// <summary>
    /// Associated sprite to construct a mesh for
    /// </summary>
    SpriteRoot sprite { set; get; }
    /// <summary>
    /// Texture that sprite/mesh is associated with
    /// </summary>
    Texture texture { get; }
    /// <summary>
    /// Material that sprite/mesh is associated with
    /// for rendering
    /// </summary>
    Material material { get; }
    /// <summary>
    /// Interface to the vertices for use in an atlas
    /// </summary>
    Vector3[] vertices { get; }
    /// <summary>
    /// Interface to the UVs for use in an atlas
    /// </summary>
    Vector2[] uvs { get; }
    /// <summary>
    /// Interface to the UV2s for use in an atlas
    /// </summary>
    Vector2[] uvs2 { get; }
    /// <summary>
    /// Tells the sprite manager if this uses a second
    /// UV for atlasing or not.
    /// 
    /// Currently only the scrolling bars make use
    /// of this to ensure that the texture does
    /// not wrap inappropriately.
    /// </summary>
    bool UseUV2
    {
        set;get;
    }
    
    /// <summary>
    /// Initialize this mesh for atlasing.  This does not build
    /// the mesh, simply ensures vertices are not null/initialized
    /// correctly.  In addition, this should trigger a recalculation
    /// of all initial data needed to construct the mesh.
    /// </summary>
    void Init();    
    /// <summary>
    /// Should forward to sprite.UpdateVerts...may not stay
    /// as sprites won't actually need to update the vertices
    /// directly, only the atlas will....hmmm!
    /// 
    /// So to clarify potential weirdness here.  This should
    /// call the necessary functions on the associated
    /// robosprite object to tell the mesh that is is ready
    /// for rebuild and also to take the color parameter
    /// that can then be applied.
    /// 
    /// On the surface, that's all that is needed.
    /// </summary>
    void UpdateVerts();    
    /// <summary>
    /// Should forward to sprite.UpdateUVs
    /// 
    /// Again, to clarify...calls the necessary function
    /// to indicate the sprite is being retasked with
    /// a new UV mapping.
    /// </summary>
    void UpdateUVs();
    /// <summary>
    /// Similar to UpdateVerts, this forwards the
    /// color parameter to the sprite.  See UpdateVerts for
    /// the full description.
    /// 
    /// Colors are applied to verts, so changing clothing
    /// or eyeball colors can re-task an existing mesh
    /// with a new color.
    /// </summary>
    void UpdateColors(Color color);
    /// <summary>
    /// Tells the sprite that hiding is about to take place
    /// and that associated updates should be made here.
    /// </summary>
    /// <param name="tf"></param>
    void Hide( bool tf );
    bool IsHidden();
}
/// <summary>
/// In addition to ISpriteAnimatable, this is the common
/// interface for all ISpriteMesh enabled objects that are
/// used to store packing data for atlasing.
/// 
/// Where the ISpriteMesh provides access to the mesh
/// data, this provides access to the prefab or game object
/// for sprite/mesh that is actually being atlased.
/// </summary>
public interface ISpritePackable
{
    /// <summary>
    /// The game object or prefab or anything that is
    /// storing meshes supporting ISpritePackable for atlasing.
    /// 
    /// null if this mesh actually is not associated with
    /// a packable object.
    /// </summary>
    GameObject gameObject { get; }
    /// <summary>
    /// Inteface to all of the animation states supported by
    /// a particular ISpritePackable object.
    /// 
    /// Mainly used for rebuilding the mgrs animation lookup.
    /// </summary>
    TextureAnim[] States { set; get; }
    /// <summary>
    /// Specifies the anchor that an ISpritePackable object
    /// is centered at.
    /// </summary>
    SpriteRoot.ANCHOR_METHOD Anchor { get; }
    /// <summary>
    /// Color used when building a mesh and that is applied
    /// during an update call.
    /// </summary>
    Color Color { set; get; }
    
    /// <summary>
    /// Used to determine if a sprite can hotswap a new animation
    /// 
    /// This is currently used for hit spark effects so that they
    /// can change.
    /// </summary>
    bool SupportsArbitraryAnimations { get; }
}

public interface ISpriteAggregator
{
    void Aggregate( PathFromGUIDDelegate guid2Path, LoadAssetDelegate load, GUIDFromPathDelegate path2Guid );
    
    Texture2D[] SourceTextures { get; }
    CSpriteFrame[] SpriteFrames { get; }
    /// <summary>
    /// Because errString is an out parameter, every implementation must assign it before returning
    /// normally, so callers can read it without initialising it first.
    /// </summary>
    Material GetPackedMaterial( out string errString );
    CSpriteFrame DefaultFrame { get; }
    void SetUVs( Rect uvs );
    GameObject gameObject { get; }
    bool DoNotTrimImages { get; }
}

/// <summary>
/// Common interface for container classes that heirarchically
/// store multiple IUIObject elements that respond to basic
/// IUIObject functions but can also respond individually
/// as required.
/// 
/// Though this can be used manually, it is highly recommended
/// that objects supporting it are created with
/// tk2dUIUtility methods.
/// </summary>
public interface IUIContainer : IUIObject, IEZDragDrop
{
    /// <summary>
    /// Adds a controls to the container
    /// </summary>
    void AddChild( GameObject go );
    /// <summary>
    /// Removes an IUIObject from the containers internal
    /// list of controls
    /// </summary>
    void RemoveChild( GameObject go );
    /// <summary>
    /// Adds a controls to the container
    /// </summary>
    void AddSubject( GameObject go );
    /// <summary>
    /// Removes an IUIObject from the containers internal
    /// list of controls
    /// </summary>
    void RemoveSubject( GameObject go );
}
///// <summary>
///// Provides a push to click "Radio Button"
///// </summary>
public interface IRadioButton
{
    bool Value { get; set; }
    //only here to make it something you can put in an array
    string name { get; set; }    
}

//TILELAYOUT
// ==========

/// <summary>
/// Common interface for things that need to be updated after screen
/// rotation, i.e. layout support, layers
/// </summary>
internal interface IScreen
{
    /// <summary>
    /// IScreen is internal, so only types in the same assembly can implement it or call through it.
    /// </summary>
    void GetAllHandler();
    
    /// <summary>
    /// Allow the control to initialize itself, i.e. clearing out item lists
    /// etc.  This is called after instantiation in GUIScreen2D and before
    /// a return to the Singleton
    /// </summary>
    void InitScreen();
    /// <summary>
    /// Allows potentially re-populating the screen on screen demand.  This
    /// call should return immediately if the screen type is the same
    /// as the screen currently being displayed.
    /// </summary>
    /// <param name="index">
    /// Screen type being displayed</param>
    /// <param name="subIndex">
    /// Subindex for the screen where applicable</param>
    void ShowScreen( int index = 0, int subIndex = 0 );
    /// <summary>
    /// A way to clean up on request...hide the single screen and
    /// deallocate null objects here....
    ///
    /// Also used to deactivate enhanced button states when switching
    /// screens
    /// </summary>
    void HideScreen();
    
    void UpdateScreen();
    
    void ShowPanel( string strPanelName );
    void HidePanel();
    string GetBackScreenName();
    
    int GetIndex();
    int GetSubIndex();
}

/// <summary>
/// Stores a generic input event
/// </summary>
public struct POINTER_INFO
{
	/// <summary>
	/// POINTER_INFO is a struct, so every assignment or by-value pass copies all four fields.
	/// EZInputDelegate takes it by ref so that a handler's changes reach the caller's instance.
	/// When unassigned, index is 0, targetObject is null, keyCode is KeyCode.None and isBackSpace
	/// is false.
	/// </summary>
	public int index;
	public GameObject targetObject;
	public UnityEngine.KeyCode keyCode;
	public bool isBackSpace;
	public INPUT_EVENT evt;
	public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, MOVE, MOVE_OFF, RELEASE_OFF, DRAG }
}

//IOSMESSAGE
public enum InAppPurchaseState {
    /// <summary>
    /// Purchased is 0, so an unassigned InAppPurchaseState reads as Purchased.
    /// </summary>
    Purchased,
    Failed,
    Deferred,
    Restored
}

//misc
// ====

/// <summary>
/// Simple interface to picking scripts to choose from a popup dropdown
/// menu that represent the "action slots" of a control.
/// 
/// Here's an example implementation...
/// 
/// //EZDragDrop script
/// //this enables a gui method dropdown menu
/// //that lets us pick our action scripts
/// //from a list, though functionally none
/// //are required.
/// public MonoBehaviour DrawScriptSelection( MonoBehaviour script, ref string method )
/// 	{
/// 		MonoBehaviour ret = null;
/// 		if ( script is IDropHandler ) curSetting = 0; //curSetting is a GUIContent[] of size three where item 0 is Control and 1 is Instances
/// 		if ( script is IDragHandler ) curSetting = 1; //This is a convenience lookup on the slot selection dropdown
/// 		if ( script is IDragOverHandler ) curSetting = 2;
/// 		
///         if ( !(script is IDropHandler || script is IDragHandler || script is IDragOverHandler) ) curSetting = 3; //allow one to "select" nothing
/// 		
/// 		int ind = EZDragDrop.DrawScriptDropdown<IDropHandler>(ref sel, this, curSetting == 0 ? handler : null, "On Success", 
/// 		                                                            ref method, MessageOptions.DontRequireReceiver, curSetting == 0, ref popup, curSetting != 0 ? ctrls[0] : null, "");
/// 		if ( ind > 0 && curSetting != 0 ) curSetting = 0; //0 is None so ...
/// 		
/// 		if ( ind != 0 ) ret = sel == null ? null : sel[ind];
/// 		
/// 		ind = EZDragDrop.DrawScriptDropdown<IDragHandler>(ref sel, this, curSetting == 1 ? handler : null, "On Drag", 
/// 		                                                            ref method, MessageOptions.DontRequireReceiver, curSetting == 1, ref popup, curSetting != 1 ? ctrls[0] : null, "");
/// 		if ( ind > 0 && curSetting != 1 ) curSetting = 1;
/// 		if ( ind != 0 ) ret = sel == null ? null : sel[ind];
/// 		
/// 		ind = EZDragDrop.DrawScriptDropdown<IDragOverHandler>(ref sel, this, curSetting == 2 ? handler : null, "On Drag Over", 
/// 		                                                            ref method, MessageOptions.DontRequireReceiver, curSetting == 2, ref popup, curSetting != 2 ? ctrls[0] : null, "");
/// 		if ( ind > 0 && curSetting != 2 ) curSetting = 2;
/// 		if ( ind != 0 ) ret = sel == null ? null : sel[ind];
/// 		
/// 		return ret;
/// 	}
/// </summary>
public interface IGUIScriptSelector
{
    /// <summary>
    /// method is passed by ref so the selector can write the chosen method name back to the caller.
    /// As in the example above, the returned script may be null when nothing is picked.
    /// </summary>
    MonoBehaviour DrawScriptSelection( MonoBehaviour script, ref string method );
}

//EZExtentions
// ============

/// <summary>
/// Common interface implemented by all linked list node items
/// </summary>
public interface IEZLinkedListItem<T>
{
    /// <summary>
    /// Item's "previous" pointer
    /// </summary>
    T prev
    {
        set; get;
    }
    /// <summary>
    /// Item's "next" pointer
    /// </summary>
    T next
    {
        set; get;
    }
}

/// <summary>
/// Defines enumerations and delegates used for a "skinned" inspector/editor
/// extension tool.  By default, this is used with the NGUI extensions, so
/// some of the comments here are related as well.
/// </summary>
public delegate UnityEngine.Object AssetLoaderDelegate( string path, System.Type type );

/// <summary>
/// Delegate for Unity GUID system
/// </summary>
public delegate string GetAssetPathDelegate( UnityEngine.Object asset );
