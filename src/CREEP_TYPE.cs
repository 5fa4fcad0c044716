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
    #region debug rows
    /// <summary>
    /// Rows of the debug creep table after the enemies (CreepComponent.GetDebugCreepNum): the
    /// guard types share row 10 and CT_AHOK has row 11.
    /// </summary>
    ZOMBIE_SATPAM = 10,
    ZOMBIE_AHOK = 11,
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
