public enum CREEP_TYPE
{
    #region enemy
    CT_BIGBOSS,
    CT_BROKE,
    CT_COURIER,
    CT_FAT,
    CT_MOB,
    CT_MONEYLESS,
    CT_RIOT,
    CT_SUIT,
    CT_DESKFAN,
    CT_FIREWORK,
    CT_ENEMY_MAX,
    #endregion
    #region npc
    /// <summary>
    /// Each group has its own range. Each *_MAX is one past its group's last value, e.g. CT_NPC_MAX
    /// = 103.
    /// </summary>
    CT_SATPAM_V1 = 100,
    CT_SATPAM_V2,
    CT_SATPAM_V3,
    CT_NPC_MAX = 103,
    #endregion
    CT_AHOK = 200,
    CT_BUILDER_MAX = 201,
}
