/*
 * Shows a full-screen 1024x768 background, reads the target scene from CURRENTSCENE (MainMenu if
 * unset) and loads that scene one second later through Invoke.
 */
using UnityEngine;

public class Loading : MonoBehaviour
{
    string scene;
    public Texture bg_texture;

    GUI3DManager.TextureMapper _mapper;
    GUI3DManager.GUI3DTexture _bg;

    // Use this for initialization
    void Start()
    {
        _mapper = new GUI3DManager.TextureMapper(bg_texture, new Rect(0, 0, 1f, 1));
        _bg = new GUI3DManager.GUI3DTexture("BG", new Rect(0, 0, 1024, 768), _mapper, null);

        scene = PlayerPrefs.GetString("CURRENTSCENE", "MainMenu");
        Invoke("loadscene", 1f);
    }


    void loadscene()
    {
        Application.LoadLevel(scene);
    }
}
