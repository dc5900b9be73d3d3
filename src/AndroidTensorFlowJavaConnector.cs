/*
 * Unity component whose receiveInferResult hands an inference result string to AndroidTensorFlow;
 * its Start and Update are empty.
 */
using UnityEngine;
using TensorFlow;

public class AndroidTensorFlowJavaConnector : MonoBehaviour
{
   void Start() 
   {
   }
   void Update()
   {
   }
    void receiveInferResult(string inferResult)
    {
        AndroidTensorFlow.SendInferResultEvent(inferResult);
    }
}
