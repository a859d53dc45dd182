/// <summary>
/// Lists the game's sounds, sound classes, story scenes, music tracks, prefabs, transitions and
/// Unity scenes, plus shared delegate signatures for value getters and one-parameter callbacks. A
/// trailing Length member is not an item: values count up from zero, so it equals the number of
/// items before it, making Audio.Length 7 and GameScene.Length 15. Music has no Length member.
/// </summary>
public enum Audio
{
	Footsteps,
	Bump,
	Land,
	Jump,
	Select,
	Talk,
	What,

	Length,
}

public enum AudioClass
{
	SFX,
	Music,

	Length,
}

public delegate bool BoolDelegate ();

public delegate void BoolParamDelegate ( bool param );

public enum DebugLog
{
	Global,
}

public delegate float FloatDelegate ();

public delegate void FloatParamDelegate ( float param );

public enum GameScene
{
	FirstWalkToSchool,
	SchoolMeeting,
	ExcitedWalkHome,
	BedroomPhoneChat,
	NervousWalkToSchool,
	CemeteryKiss,
	ElatedWalkHome,
	BoredWalkToSchool,
	ParkingLotBored,
	BoredWalkHome,
	DreadWalkToSchool,
	SchoolBreakup,
	MelancholyWalkHome,
	ReliefWalkHome,
	TheEnd,

	Length,
}

public delegate int IntDelegate ();

public delegate void IntParamDelegate ( int param );

public enum Music
{
	ExcitedIntro,
	Excited,
	Nervous,
	Elated,
	Bored,
	Sad,
	Silence,
}

public enum Prefab
{
	TestPrefab,
	BaseBehaviourExtender,

	Length,
}

public enum SceneTransition
{
	Temp,

	Length,
}

public enum Scenes
{
	Initialization,
	FirstKiss,
	DevScene,

	Length,
}

public delegate string StringDelegate ();

public delegate void StringParamDelegate ( string param );

public delegate void VoidDelegate ();
