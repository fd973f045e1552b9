/*
 * Groups UI nodes under three parent RectTransforms and toggles a shared mask object, which starts
 * hidden when the system is built. Each add method only reparents the node.
 */
using UnityEngine;
using UnityEngine.UI;

public class LayerSystem
{
    public RectTransform baseLayer;

    public RectTransform uiLayer;

    public RectTransform topLayer;

    public GameObject globalMask;

    public LayerSystem(RectTransform _baseLayer, RectTransform _uiLayer, RectTransform _topLayer,GameObject _globalMask)
    {
        baseLayer = _baseLayer;
        uiLayer = _uiLayer;
        topLayer = _topLayer;
        globalMask = _globalMask;
        globalMask.SetActive(false);
    }

    public void addToBaseLayer(RectTransform node)
    {
        // Passing false keeps the node's local position, rotation and scale, so its layout is kept
        // relative to the new layer.
        node.SetParent(baseLayer,false);
    }
    public void addToUILayer( RectTransform node)
    {
        node.SetParent(uiLayer, false);
    }
    public void addToTopLayer(RectTransform node)
    {
        node.SetParent(topLayer, false);
    }

    public void showGlobalMask()
    {
        globalMask.SetActive(true);
    }
    public void hideGlobalMask()
    {
        globalMask.SetActive(false);
    }



}
