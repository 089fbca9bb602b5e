/*
 * Test scene controller for error reporting. Each coroutine logs errors or shows a
 * MajorErrorManager dialog, then logs again while the dialog is up, and reports each step to the
 * log and an optional status label. Choosing retry restarts the network case after a delay, and
 * eight seconds after showing its dialog the network case starts the fatal case.
 */
using System.Collections;
using UnityEngine;

public class TestMajorErrorController : SceneControllerBase
{
    private enum MyErrors {
        OutOfDiskSpace,
        Kaboom,
        Network,
    }

    public UILabel statusLine;

    /// <summary>
    /// Formats only when args are given, so a message passed without args keeps any braces as
    /// written.
    /// </summary>
    public void Message(string message, params object[] args)
    {
        if (args != null && args.Length > 0) message = string.Format(message, args);
        Log.Debug(message);
        if (statusLine != null)
        {
            statusLine.text = message;
        }
    }

    public IEnumerator SimpleErrLog()
    {
        Message("Show error message log 1");

        Log.Error("Bang! Something happened!");
        yield return new WaitForSeconds(4);

        Message("Log 2, ignored when first still up.");
        Log.Error("Man! Something else happened!");
        yield return new WaitForSeconds(4);

        Message("Done.");
    }

    public IEnumerator ForceQuit()
    {
        Message("Show Force Quit");

        MajorErrorManager.Show(MajorErrorManager.Situation.Fatal, MyErrors.OutOfDiskSpace.ToString(), "We need {0}mb disk space to run.\\nPlease free up some room and relaunch.", 22);
        yield return new WaitForSeconds(4);

        Message("Log 2, ignored when first still up.");
        Log.Error("Man! Something else happened!");
        yield return new WaitForSeconds(4);

        Message("Done.");
    }

    public IEnumerator RetryNetwork()
    {
        Message("Show Retry");

        // The retry callback runs RetryAction, which waits four seconds and then starts
        // RetryNetwork again, so retries can repeat indefinitely.
        MajorErrorManager.Show(MajorErrorManager.Situation.Retry, () => { StartCoroutine(RetryAction()); }, MyErrors.Network.ToString(), "We could not connect to server.\\nPlease check your network connection and try again.");
        yield return new WaitForSeconds(4);

        Message("Log 2, ignored when first still up.");
        Log.Error("Man! Something else happened!");
        yield return new WaitForSeconds(4);

        StartCoroutine(ForceQuit());
    }

    private IEnumerator RetryAction()
    {
        Message("Retrying, one moment please.");
        yield return new WaitForSeconds(4);

        StartCoroutine(RetryNetwork());
    }
}
