/*
 * Front for model loading and inference: loading always goes to the Android plugin, while in the
 * Unity editor Infer skips the plugin and at once raises the draw-guess event with a fixed
 * five-entry name and probability list.
 */
using UnityEngine;
namespace TensorFlow
{
    public class TensorModel
    {
        public static void loadModel(string model, string classes) {
            AndroidTensorFlow.loadModel(model, classes);
        }

        public static void Infer(double[] InferData, int NumberResults)
        {
            string bullshitDefaultString = null;
            if (Application.isEditor) {
                bullshitDefaultString = "[{\"name\": \"frog\", \"prob\":0.80652004},{\"name\": \"barn\", \"prob\":0.14534247},{\"name\": \"envelope\", \"prob\":0.017202225},{\"name\": \"purse\", \"prob\":0.0065575023},{\"name\": \"church\", \"prob\":0.005279312}]";
                    GameEvents.SendDrawGuessEvent(bullshitDefaultString);
            } else {
                AndroidTensorFlow.Infer(InferData, NumberResults);
            }
        }
    }
}
