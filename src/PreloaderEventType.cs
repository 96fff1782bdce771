/// <summary>
/// Defines the sole preloader event, raised when warm-up has finished.
/// </summary>
public enum PreloaderEventType
{
	WarmUpFinished = 0
}
