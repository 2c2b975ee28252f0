using UnityEngine;
     
public class CoroutineRunner : MonoBehaviour
{
         private static CoroutineRunner Instance = null;
     
         /// <summary>
         /// Created lazily. Only one instance is created through this accessor, and it survives
         /// scene loads from its creation, so a coroutine started the frame a scene switches lives on.
         /// </summary>
         public static CoroutineRunner sharedInstance()
         {
             if (Instance == null)
             {
                 var gameObject = new GameObject("CoroutineRunner");
                 Instance = gameObject.AddComponent<CoroutineRunner>();
                 DontDestroyOnLoad(gameObject);
             }
                 
             return Instance;
         }
     
         void Start()
         {
             DontDestroyOnLoad(gameObject);
         }
}
