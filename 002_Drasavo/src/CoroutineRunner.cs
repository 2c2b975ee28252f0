using UnityEngine;
     
public class CoroutineRunner : MonoBehaviour
{
         private static CoroutineRunner Instance = null;
     
         /// <summary>
         /// Created lazily. Only one instance is created through this accessor, which survives
         /// scene loads after Start.
         /// </summary>
         public static CoroutineRunner sharedInstance()
         {
             if (Instance == null)
             {
                 var gameObject = new GameObject("CoroutineRunner");
                 Instance = gameObject.AddComponent<CoroutineRunner>();
             }
                 
             return Instance;
         }
     
         void Start()
         {
             DontDestroyOnLoad(gameObject);
         }
}
