/*
 * One slot of the newbie equipment popup: NewbieEquipMediator sets the quality background, icon
 * and quality label images. The slot's lifecycle only destroys its GameObject when it stops.
 */
using RSG;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using LuaInterface;
using Newtonsoft.Json;
using Spine;
using System.Numerics;
using Spine.Unity;
using Dreamteck.Splines.Primitives;

public class NewbieItemMediator : BaseMediator {
    public Image QualityBG;

    public Image Icon;

    public Image QualityName;

    public override IPromise DoInit () {
        return base.DoInit();
    }

    public override IPromise DoStart () {
        return base.DoStart();
    }

    public override IPromise DoStop () {
        Destroy(this.gameObject);
        return base.DoStop(); 
    }
}
