/*
 * Launches Android's speech recognition activity from MainActivity and returns a task completed by
 * the next ActivityResult event. The result is the first match cut to 500 characters, or an empty
 * string on cancel or when there is no match. A one-shot listener subscribes before the activity
 * starts and unsubscribes on its first event.
 */
using Android.Content;
using Android.OS;
using Android.App;
using Android.Speech;
using System.Threading.Tasks;
using OBVATO.Services;
using OBVATO.Resources;
using OBVATO.Droid;
using Xamarin.Forms;

public class DroidSpeechToText : ISpeechToText
{
    private class ActivityResultListener
    {
        public Task<string> Task { get { return Complete.Task; } }

        private TaskCompletionSource<string> Complete { get; } = new TaskCompletionSource<string>();
        public ActivityResultListener(MainActivity activity)
        {
            activity.ActivityResult += OnActivityResult;
        }

        /// <summary>
        /// Unsubscribes on the first event whatever its request code, so whichever activity result
        /// is raised next completes this task.
        /// </summary>
        private void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            MainActivity mainactivity = ((MainActivity)Forms.Context);
            mainactivity.ActivityResult -= OnActivityResult;

            // Cancel or failure completes with an empty string rather than faulting.
            if (resultCode != Result.Ok)
            {
                Complete.TrySetResult("");
                return;
            }
            var matches = data.GetStringArrayListExtra(RecognizerIntent.ExtraResults);
            // With no matches the task completes with an empty string below, as on cancel.
            if (matches.Count != 0)
            {
                string textInput = matches[0];
                // Example: a 620-character match keeps only its first 500 characters.
                if (textInput.Length > 500)
                {
                    textInput = textInput.Substring(0, 500);
                }

                Complete.TrySetResult(textInput);
            }
            // This has no effect when a match was already set above, since the task can complete
            // only once.
            Complete.TrySetResult("");
        }
    }
    public DroidSpeechToText()
    {
    }

    public Task<string> SpeechToText()
    {
        var voiceRecognitionActivity = (MainActivity)Forms.Context;

        var activityListener = new ActivityResultListener(voiceRecognitionActivity);

        var voiceIntent = new Intent(RecognizerIntent.ActionRecognizeSpeech);
        voiceIntent.PutExtra(RecognizerIntent.ExtraLanguageModel, "free_form");
        voiceIntent.PutExtra(RecognizerIntent.ExtraPrompt, AppResources.SpeechToText);
        // A silence of 1500 ms marks the input as complete, and the minimum input length is set to
        // 15000 ms.
        voiceIntent.PutExtra(RecognizerIntent.ExtraSpeechInputCompleteSilenceLengthMillis, 1500);
        voiceIntent.PutExtra(RecognizerIntent.ExtraSpeechInputPossiblyCompleteSilenceLengthMillis, 1500);
        voiceIntent.PutExtra(RecognizerIntent.ExtraSpeechInputMinimumLengthMillis, 15000);
        voiceIntent.PutExtra(RecognizerIntent.ExtraMaxResults, 1);
        voiceIntent.PutExtra(RecognizerIntent.ExtraLanguage, "th");

        // The listener does not check request code 888.
        voiceRecognitionActivity.StartActivityForResult(voiceIntent, 888);

        return activityListener.Task;
    }
}
