/*
 * Action codes held in ulong constants, the same type as ActionInfomationAttribute._code.
 */
namespace definition
{
    // action codes, as behavior.sFunction.createAction knows them
    public static class xint
    {
        /// <summary>
        /// Codes are grouped by thousands, with basic run, fever item skills and effects each in
        /// their own block. Every value must be unique, because one code selects one action.
        /// </summary>
        public const ulong GLOBAL_ACTION_BASIC_RUN = 10001;

        public const ulong SKILL_ACTION_ITEM_FEVERBALL = 20001;
        public const ulong SKILL_ACTION_ITEM_FEVERBALL_RUN = 20002;
        public const ulong SKILL_ACTION_ITEM_FEVERBALL_ING = 20003;
        public const ulong SKILL_ACTION_ITEM_FEVERBALL_END = 20004;
        public const ulong SKILL_ACTION_ITEM_FEVERSWORD = 20005;
        public const ulong SKILL_ACTION_ITEM_FEVERSWORD_ING = 20006;
        public const ulong SKILL_ACTION_ITEM_FEVER_ROD = 20007;
        public const ulong SKILL_ACTION_ITEM_FEVER_ROD_ING = 20008;

        public const ulong GLOBAL_ACTION_EFFECT_AROUND = 30001;
        public const ulong GLOBAL_ACTION_EFFECT_RUN = 30002;
        public const ulong GLOBAL_ACTION_EFFECT_EATBULLET = 30003;
        public const ulong GLOBAL_ACTION_EFFECT_EATITEM = 30004;
    }
}
