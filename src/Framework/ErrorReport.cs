/*
 * Logs any unhandled exception to Unity's error log while the component exists. A static handler
 * is added to the app domain in Awake and removed in OnDestroy.
 */
using UnityEngine;

// Reports an error nothing caught before the application ends.
public class ErrorReport : MonoBehaviour
{
    //-------------------------------------------------------------------
    public void Awake()
    {
        System.AppDomain.CurrentDomain.UnhandledException += onUnhandledException;
    }

    //-------------------------------------------------------------------
    public void OnDestroy()
    {
        System.AppDomain.CurrentDomain.UnhandledException -= onUnhandledException;
    }

    //-------------------------------------------------------------------
    private static void onUnhandledException(object _sender, System.UnhandledExceptionEventArgs _args)
    {
        // ExceptionObject is typed as object, so it is logged in its string form.
        Debug.LogError("unhandled error: " + _args.ExceptionObject);
    }
}
