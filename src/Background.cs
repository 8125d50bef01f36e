using UnityEngine;
using System.Collections;

public class Background : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        StartCoroutine(ResizeRoutine());
    }

    private IEnumerator ResizeRoutine()
    {
        // Waits a frame so the screen size and camera are settled before measuring.
        yield return null;
        ResizeSpriteToScreen();
    }

    // Resizes sprite to fill the camera background
    void ResizeSpriteToScreen()
    {
        var sr = GetComponent<SpriteRenderer>();//Referência ao SpriteRenderer
        if (sr == null)
            return;

        transform.localScale = Vector3.one;//Valores iniciais da escala do plano de fundo

        var width = sr.sprite.bounds.size.x;//Largura do sprite 
        var height = sr.sprite.bounds.size.y;//Altura do sprite

        var worldScreenHeight = Camera.main.orthographicSize * 2.0f;//Obtém altura
        // The world width comes from the aspect ratio; with a size of 5 on a 1920x1080 screen, the
        // height is 10 and the width is about 17.8.
        var worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;//Obtém largura

        transform.localScale = new Vector3(worldScreenWidth / width, worldScreenHeight / height, 1);//Realiza a mudança da escala
    }
}
