/// <summary>
/// Scene states: idle, loading or busy, with idle as the default zero value.
/// </summary>
public enum SCENE_EVENT_TYPE
{
	SCENE_IDLE,
	SCENE_LOADING,
	SCENE_BUSY
}
