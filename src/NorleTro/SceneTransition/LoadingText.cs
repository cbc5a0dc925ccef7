/*
 * Shows "Loading" followed by a dot count that steps 1, 2, 3, 0 and repeats. It uses unscaled
 * time, so it keeps updating while the game is paused.
 */
using UnityEngine;
using UnityEngine.UI;

namespace NorleTro.SceneTransition
{
    public class LoadingText : MonoBehaviour
    {
        void Update()
        {
            // A lastUpdate of 0 forces the text to be written on the first frame.
            if (lastUpdate == 0 || Time.unscaledTime > lastUpdate + updateSeconds)
            {
                string updatedText = "Loading";
                for (int ii = 0; ii < numElipses; ii++)
                    updatedText += ".";

                GetComponent<Text>().text = updatedText;

                numElipses = (numElipses == maxElipses) ? 0 : numElipses + 1;
                lastUpdate = Time.unscaledTime;
            }
        }

        const float updateSeconds = 0.3f;
        const int maxElipses = 3;
        float lastUpdate = 0;
        int numElipses = 1;
    }
}
