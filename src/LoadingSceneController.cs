using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingSceneController : MonoBehaviour
{
   /// <summary>
   /// Static so the name survives loading TransitionScene, where this component's Start reads it.
   /// </summary>
   private static string NextSceneName = "HomeScene";
   private static bool NeedGraphic = true;

   //외부에서 호출는 함수
   public static void AsyncLoadScene (string name, bool needGraph = false)
   {
      NextSceneName = name;
      NeedGraphic = needGraph;

      SceneManager.LoadScene ("TransitionScene");
   }

   private void Start()
   {
      StartCoroutine (LoadScene ());
   }


   IEnumerator LoadScene()
   {
      //씬을 비동기로 불러오기 시작한다
      AsyncOperation ao = SceneManager.LoadSceneAsync (NextSceneName);

      //yield return을 이용해서 씬의 로딩이 완료될때까지 대기한다
      while (!ao.isDone) {
         
         // Yielding the operation itself resumes once loading has finished.
         yield return ao;
      }
   }
}
