/*
 * Loads assets from Resources and caches them by path in per-type dictionaries, so each path is
 * loaded once. Most sprite loaders pair a fixed atlas path with a sprite name and go through
 * LoadSpriteBySpriteAtlas. That method loads the atlas through the same cache and throws if the
 * atlas or the sprite is missing, so callers never receive a null sprite from it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

public class AssetSystem
{
    /// <summary>
    /// Caches keyed by the exact Resources path passed to the loaders; they are public, so outside
    /// code can read or replace entries.
    /// </summary>
    public Dictionary<string, GameObject> gameObjectDic = new Dictionary<string, GameObject>();

    public Dictionary<string, TextAsset> textDic = new Dictionary<string, TextAsset>();
    public Dictionary<string, Sprite> spriteDic = new Dictionary<string, Sprite>();
    public Dictionary<string, SpriteAtlas> SpriteAtlasDic = new Dictionary<string, SpriteAtlas>();
    /// <summary>
    /// Resources paths of sprite atlases. DAN_ICON is a folder prefix that LoadDanIconAsset
    /// completes with "big" or "small".
    /// </summary>
    private const string DAN_ICON = "Texture/DanIcon/";
    private const string BATTLE_DAN_ICON = "Texture/DanIcon/battle";
    private const string SKILL_ICON = "Texture/SkillIcon";
    private const string NEWBIE_EQUIP = "NewbieEquip/NewbieEquip";
    private const string WEAPON_SKIN = "WeaponSkin/WeaponSkin";
    private const string RANK = "RANK/RANK";
    private const string ITEM_ICON = "Texture/ItemIcon";
    private const string ITEM_QUALITY = "Texture/QualityIcon";
    private const string ROLE_ICON = "Texture/RoleIcon";
    private const string TASK_ICON = "Task/Task";
    private const string BATTLE = "Battle/Battle";
    private const string BATTLE_TIPS = "Battle/Tips";
    private const string REWARD = "Reward/Reward";
    private const string BATTLE_MODEL = "BattleModel/BattleModel";
    private const string DAN_REWARD = "DanReward/DanReward";
    private const string DIAL = "Dial/Dial";
    private const string LOBBY = "Lobby/Lobby";
    private const string Offline_Earnings = "OfflineEarnings/OfflineEarnings";
    private const string ROLE_AND_EQUIP = "RoleAndEquip/RoleAndEquip";
    private const string SIGN = "Sign/Sign";
    private const string SIGN1 = "Sign1/Sign1";
    private const string SHOP = "TreasureShop/TreasureShop";

    public GameObject LoadGameObject(string path)
    {
        // The first call loads and caches the asset, and later calls return the cached object. A
        // path that Resources.Load cannot find stores null, so later calls return null without
        // loading again.
        if (gameObjectDic.ContainsKey(path))
        {
            return gameObjectDic[path];
        }

        gameObjectDic.Add(path, Resources.Load<GameObject>(path));

        return gameObjectDic[path];
    }

    /// <summary>
    /// Uses the same load-once cache rule as LoadGameObject, including a cached null for a missing
    /// path.
    /// </summary>
    public TextAsset LoadTextAsset(string path)
    {
        if (textDic.ContainsKey(path))
        {
            return textDic[path];
        }

        textDic.Add(path, Resources.Load<TextAsset>(path));

        return textDic[path];
    }

    /// <summary>
    /// Uses the same load-once cache rule, for sprites loaded directly rather than from an atlas.
    /// </summary>
    public Sprite LoadSpriteAsset(string path)
    {
        if (spriteDic.ContainsKey(path))
        {
            return spriteDic[path];
        }

        spriteDic.Add(path, Resources.Load<Sprite>(path));

        return spriteDic[path];
    }

    public Sprite LoadDanIconAsset(string icon,bool isSamll = false)
    {
        // Defaults to the big atlas; isSamll set to true switches to "Texture/DanIcon/small".
        string atlasPath = DAN_ICON + "big"; 
        if(isSamll)
        {
            atlasPath = DAN_ICON + "small";
        }

        return LoadSpriteBySpriteAtlas(atlasPath, icon);
    }

    internal Sprite LoadBattleDanIconAsset(string dan)
    {
        // Battle dan icons use their own atlas inside the DanIcon folder, apart from the big and
        // small ones.
        return LoadSpriteBySpriteAtlas(BATTLE_DAN_ICON, dan);
    }

    /// <summary>
    /// Each wrapper from here on throws, rather than returning null, when the name is not in its
    /// atlas.
    /// </summary>
    public Sprite LoadSkillIconAsset(string icon)
    {
        return LoadSpriteBySpriteAtlas(SKILL_ICON, icon);
    }

    public Sprite loadNewbieEquipAsset(string icon)
    {
        return LoadSpriteBySpriteAtlas(NEWBIE_EQUIP, icon);
    }

    public Sprite LoadWeaponSKinAsset(string icon)
    {
        return LoadSpriteBySpriteAtlas(WEAPON_SKIN, icon);
    }

    public Sprite loadRankAsset(string icon)
    {
        return LoadSpriteBySpriteAtlas(RANK, icon);
    }

    public Sprite LoadItemIconAsset(string icon)
    {
        return LoadSpriteBySpriteAtlas(ITEM_ICON, icon);
    }

    public Sprite LoadItemQualityBgAsset(int quality)
    {
        // Example: quality 3 asks for sprite "bg3" in the quality atlas.
        return LoadSpriteBySpriteAtlas(ITEM_QUALITY, "bg" + quality);
    }

    public Sprite LoadItemQualityAsset(int quality)
    {
        // Example: quality 3 asks for "quality_3", from the same atlas as the background.
        return LoadSpriteBySpriteAtlas(ITEM_QUALITY, "quality_" + quality);
    }

    public Sprite LoadRoleIconAsset(string icon)
    {
        return LoadSpriteBySpriteAtlas(ROLE_ICON, icon);
    }

    public Sprite LoadTaskSpriteAsset(string icon)
    {
        return LoadSpriteBySpriteAtlas(TASK_ICON, icon);
    }

    public Sprite LoadBattleSpriteAsset(string name)
    {
        return LoadSpriteBySpriteAtlas(BATTLE, name);
    }

    public Sprite LoadBattleTipsAsset(string tip)
    {
        return LoadSpriteBySpriteAtlas(BATTLE_TIPS, tip);
    }

    public Sprite LoadRewardSpriteAsset(string name)
    {
        return LoadSpriteBySpriteAtlas(REWARD, name);
    }

    public Sprite loadBattleModelAsset(string name)
    {
        return LoadSpriteBySpriteAtlas(BATTLE_MODEL, name);
    }

    public Sprite LoadDanRewardSpriteAsset(string name)
    {
        return LoadSpriteBySpriteAtlas(DAN_REWARD, name);
    }

    public Sprite LoadDialSpriteAsset(string name)
    {
        return LoadSpriteBySpriteAtlas(DIAL, name);
    }

    public Sprite LoadLobbySpriteAsset(string name)
    {
        return LoadSpriteBySpriteAtlas(LOBBY, name);
    }

    public Sprite LoadOfflineEarningsSpriteAsset(string name)
    {
        return LoadSpriteBySpriteAtlas(Offline_Earnings, name);
    }

    public Sprite LoadRoleAndEquipSpriteAsset(string name)
    {
        return LoadSpriteBySpriteAtlas(ROLE_AND_EQUIP, name);
    }

    public Sprite LoadRoleBgAsset(int career)
    {
        // Example: career 2 loads "role_careerbg2" from the role-and-equip atlas.
        string icon = "role_careerbg" + career;

        return LoadRoleAndEquipSpriteAsset(icon);
    }

    public Sprite LoadSignSpriteAsset(string name)
    {
        return LoadSpriteBySpriteAtlas( SIGN, name);
    }

    public Sprite LoadSign1SpriteAsset(string name)
    {
        return LoadSpriteBySpriteAtlas( SIGN1, name);
    }

    internal Sprite LoadShopAsset(string asset)
    {
        return LoadSpriteBySpriteAtlas( SHOP , asset);
    }

    public SpriteAtlas LoadSpriteAtlasAsset(string path)
    {
        // A missing atlas is cached as null here; LoadSpriteBySpriteAtlas turns that null into an
        // exception on every call.
        if (SpriteAtlasDic.ContainsKey(path))
        {
            return SpriteAtlasDic[path];
        }

        SpriteAtlasDic.Add(path, Resources.Load<SpriteAtlas>(path));

        return SpriteAtlasDic[path];
    }

    public Sprite LoadSpriteBySpriteAtlas(string SpriteAtlasPath, string spriteName)
    {
        SpriteAtlas sa = LoadSpriteAtlasAsset(SpriteAtlasPath);
        // The atlas check comes first, so a wrong atlas path is reported separately from a missing
        // sprite name.
        if(sa != null)
        {
            Sprite s = sa.GetSprite(spriteName);
            if(s != null)
            {
                return s;
            }
            else
            {
                // Both exception messages name the atlas path, and this one also names the sprite.
                throw new System.Exception(string.Format("图集[ {0} ]中不存在纹理 【 {1} 】", SpriteAtlasPath, spriteName));
            }
        }
        else
        {
            throw new System.Exception("图集不存在 :" + SpriteAtlasPath);
        }
    }
}
