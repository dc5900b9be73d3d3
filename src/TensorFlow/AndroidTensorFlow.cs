/*
 * Drives an Android Java inference class through Unity's AndroidJavaObject wrapper, allowing one
 * inference in flight and keeping only the newest request that arrives meanwhile. loadModel must
 * run first, since it creates the Java object that Infer calls into. SendInferResultEvent, which
 * receives each result, frees the slot, replays any saved request and raises the draw-guess game
 * event with the result string.
 */
using UnityEngine;
namespace TensorFlow
{
    public class AndroidTensorFlow
    {
        private static AndroidJavaClass s_androidCls;
        private static AndroidJavaObject s_androidObj;
        private static int numberOfRunningInfers = 0;
        private static int savedNumberResults = 5;
        private static double[] savedCall = null;


        private static void CreateNativeClass() {
            s_androidCls = new AndroidJavaClass("com.kwaleeplugins.tensorflow.TensorRun");
            s_androidObj = new AndroidJavaObject("com.kwaleeplugins.tensorflow.TensorRun");
        }

        public static void Infer(double[] InferData, int NumberResults)
        {
            Debug.Log("Tensor Result numberOfRunningInfers: " + numberOfRunningInfers);
            // A call made while one is running overwrites savedCall, so with calls A, B and C in
            // quick succession A runs, B is replaced by C, and C runs when A's result arrives.
            if (numberOfRunningInfers < 1) {
                object[] options = new object[2];
                options[0] = InferData;
                options[1] = NumberResults;
                ++numberOfRunningInfers;
                s_androidObj.Call("Infer", options);
            } else {
                savedCall = InferData;
                savedNumberResults = NumberResults;
            }
        }

        public static void loadModel(string model, string classes) {
            CreateNativeClass();
            object[] options = new object[2];
            options[0] = model;
            options[1] = classes;
            s_androidObj.Call("LoadModel", options);
        }

        public static void SendInferResultEvent(string inferResults) {
            // Decrementing first lets the replayed Infer see a count of 0 and start the native
            // call instead of saving the request again.
            --numberOfRunningInfers;
            if (savedCall != null) {
                Infer(savedCall, savedNumberResults);
                savedCall = null;
            }

            GameEvents.SendDrawGuessEvent(inferResults);
            Debug.Log("Tensor Result Message: " + inferResults);
        }
    }
}
