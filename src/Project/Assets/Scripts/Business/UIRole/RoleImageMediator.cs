/*
 * A MonoBehaviour whose Update is empty, so it adds no per-frame behaviour.
 */
using UnityEngine;
using DG.Tweening;
public class RoleImageMediator : MonoBehaviour
{
    void Update()
    {
    }


}
