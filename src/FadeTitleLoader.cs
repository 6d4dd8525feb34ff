/*
 * Fades a UI image panel to full opacity over fadeDuration seconds, then loads the scene named
 * "Title". CallCoroutine is the entry point for UI events; it starts FadeOutAndLoadScene, which
 * raises only the panel's alpha once per frame and keeps its RGB.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections; // Coroutineの使用に必要


public class FadeTitleLoader : MonoBehaviour
{
    public Image fadePanel; 
    public float fadeDuration = 1f;

    // ボタンなどから呼び出すコルーチンのスタート関数
    public void CallCoroutine()
    {
        StartCoroutine(FadeOutAndLoadScene());
    }

    // フェードアウトしてシーンをロードするコルーチン
    public IEnumerator FadeOutAndLoadScene()
    {
        // パネルを有効化
        fadePanel.enabled = true;

        float elapsedTime = 0f;
        Color startColor = fadePanel.color;
        Color endColor = new Color(startColor.r, startColor.g, startColor.b, 1f); // 完全に不透明にする

        // フェードアウトの処理
        while (elapsedTime < fadeDuration)
        {
            elapsedTime += Time.deltaTime;
            // t is the elapsed share of fadeDuration, clamped to 0..1; for example, 0.5 s into a 1
            // s fade gives t = 0.5, so the panel is halfway to opaque.
            float t = Mathf.Clamp01(elapsedTime / fadeDuration);
            fadePanel.color = Color.Lerp(startColor, endColor, t); // 不透明に近づける
            yield return null; // 1フレーム待つ
        }

        fadePanel.color = endColor; // フェードアウトが完了したら不透明に設定

        // シーン遷移（タイトルへ）
        SceneManager.LoadScene("Title");
    }
}
