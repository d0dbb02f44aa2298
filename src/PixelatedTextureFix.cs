/*
 * When StateKeeper reports that the pixelated-texture workaround is in use, Start applies up to
 * three optional changes chosen by the boolean flags. It can swap the shared material on the
 * listed renderers, switch the listed game objects off and on, and turn off occlusion culling on
 * the cameras it finds, then it raises onUsePixFix. Nothing happens otherwise.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// This class was created to work around the pixelated effect on the flat water materials
/// </summary>
public class PixelatedTextureFix : MonoBehaviour
{

    public Material mat;
    public bool setupRenderers;
    public bool setupGameObjects;
    public bool keepOldWater;
    public bool turnOffOcclusion;

    public GameObject waterFixPref;
    public GameObject[] toDisable;
    public GameObject[] toEnable;
    public Renderer[] renderers;
    public UnityEvent onUsePixFix;

    private void Start()
    {
        if (StateKeeper.Instance.UsePixelatedTextureFix())
        {
            if (setupRenderers)
                SetupRenderers();
            if (setupGameObjects)
                SetupGameObjects();
            if (turnOffOcclusion)
                TurnOffOcclusion();
            onUsePixFix.Invoke();
        }
    }

    private void SetupRenderers()
    {
        // Without a material or any renderers there is nothing to assign, so the renderers are
        // left as they are.
        if (mat == null || renderers == null || renderers.Length == 0)
            return;
        for (int i = 0; i < renderers.Length; i++)
        {
            // sharedMaterial is assigned rather than material, so no per-renderer material
            // instance is created.
            renderers[i].sharedMaterial = mat;
        }
    }

    private void SetupGameObjects()
    {
        if (toDisable != null && toDisable.Length > 0)
            for (int i = 0; i < toDisable.Length; i++)
            {
                // Disabling runs before enabling, so an object listed in both arrays ends up
                // active.
                toDisable[i].SetActive(false);
            }
        if (toEnable != null && toEnable.Length > 0)
            for (int i = 0; i < toEnable.Length; i++)
            {
                toEnable[i].SetActive(true);
            }
    }

    void TurnOffOcclusion()
    {
        // Only cameras on objects that are active when Start runs are found and changed.
        var cameras = FindObjectsOfType<Camera>();
        if (cameras != null && cameras.Length > 0)
        {
            for (var i = 0; i < cameras.Length; i++)
            {
                cameras[i].useOcclusionCulling = false;
            }
        }

    }
}
