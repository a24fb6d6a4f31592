using UnityEngine;

/// <summary>
/// Opening controller.
/// Mainly Controlls Openings of This Game.
/// </summary>
public class OpeningController : MonoBehaviour
{

    /// <summary>
    /// Total animation length.
    /// </summary>
    public const float TOTAL_LENGTH = 28f;

    /// <summary>
    /// Main camera.
    /// </summary>
    public Camera mainCamera;

    /// <summary>
    /// Opening camera.
    /// </summary>
    public Camera openingCamera;

    /// <summary>
    /// The animation name.
    /// </summary>
    public string animClipName = "New Animation";

    /// <summary>
    /// The animation.
    /// </summary>
    private Animation anim;

    /// <summary>
    /// Is the animation playing.
    /// </summary>
    private bool isPlaying;

    /// <summary>
    /// The materials that needs to be change after opening to ending transition.
    /// </summary>
    public Material[] materials;

    /// <summary>
    /// The texture paths.
    /// </summary>
    public string[] texturePath;

    /// <summary>
    /// Start this script.
    /// </summary>
    public void Start()
    {
    }

    /// <summary>
    /// Update this script.
    /// </summary>
    public void Update()
    {
        Menu_Opening menu = GUIManager.GetMenu("Menu_Opening").GetComponent<Menu_Opening>();

        // Fires once, when playback ends without a skip; isPlaying keeps it from repeating.
        if (this.isPlaying && !this.anim.isPlaying && !menu.checkIsSkipped())       /* Anim is stopped and animation is not skipped */
        {
            menu.OnOpeningAnimationEnd();
            this.isPlaying = false;
        }
    }

    /// <summary>
    /// Starts the opening.
    /// </summary>
    public void startOpening()
    {
        // The main camera is turned off while the opening camera plays; destroyAll turns it back
        // on.
        this.mainCamera.gameObject.SetActiveRecursively(false);

        this.startAnimation();
    }

    /// <summary>
    /// Starts the animation.
    /// </summary>
    private void startAnimation()
    {
        for (int i = 0; i < this.materials.Length; i++)
        {
            // texturePath must have at least as many entries as materials, matched by index.
            materials[i].mainTexture = (Texture)Resources.Load(this.texturePath[i], typeof(Texture));       /* Loading Textures from Resources */
        }

        SoundPool.StopBGM();
        SoundPool.PlayBGM("BGM07");

        this.anim = this.openingCamera.GetComponent<Animation>();
        // The clip name must exist on the opening camera's Animation, or nothing plays and Update
        // ends the opening at once.
        this.anim.Play(this.animClipName);
        this.isPlaying = true;

    }

    /// <summary>
    /// Destroys the opening controller and terminates opening state.
    /// </summary>
    public void destroyAll()
    {
		
		DynamicTextureLoader.UnloadTexture("OpeningEnding");
        //Main Camera Initialized
        this.mainCamera.gameObject.SetActiveRecursively(true);

        // The texture references on the shared materials are cleared so UnloadUnusedAssets can
        // free the textures.
        foreach (Material evacuateMaterial in this.materials)
        {
            evacuateMaterial.mainTexture = null;
        }

        Resources.UnloadUnusedAssets();
        // Destroys this controller's own GameObject, so it must be called last.
        Destroy(this.gameObject);

    }
}
