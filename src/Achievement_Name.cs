/// <summary>
/// String constants used as keys for Get_Achievement and Add_Achievement. A key must equal an
/// ACM_Data.name in the saved records, or the call has no effect. Several values add punctuation
/// that the identifier lacks, such as 佛波勒开门 and biabiabia, so compare by value rather than by
/// identifier.
/// </summary>
public class Achievement_Name
{
    public const string 成就名称 = "成就名称";

    public const string 宇宙CQC大师 = "宇宙CQC大师";
    public const string 佛波勒开门 = "佛波勒！开门！";
    public const string 小伙子开的什么车啊 = "小伙子开的什么车啊？";

    public const string 在外面要叫我植物 = "在外面要叫我植物";
    public const string 赞美太阳 = "赞美太阳";
    public const string 克系爱好者 = "克系爱好者";

    public const string 露头就秒 = "露头就秒";
    public const string 爆破鬼才 = "爆破鬼才";

    public const string 他们都是内马尔 = "他们都是内马尔";
    public const string 闻鸡起舞 = "闻鸡起舞";
    public const string 绞肉机 = "绞肉机";
    public const string 我现在强的可怕 = "我现在强的可怕";
    public const string biabiabia = "bia！bia！bia！";
    public const string 融化反应 = "融化反应";
    public const string 哥们阳光过敏 = "哥们阳光过敏";
    public const string 学医救不了中国人 = "学医救不了中国人";
    public const string 我的任务完成啦 = "我的任务完成啦！";
    public const string 下把脱臼 = "下把脱臼";
    public const string 逃兵土豆 = "逃兵土豆";

    public const string 艺术就是派大星 = "艺术就是派大星";
    public const string 菜就多练 = "菜就多练";
    public const string 小黑子是吧 = "小黑子是吧";
    public const string 熊孩子杀手 = "熊孩子杀手";
    public const string 懦夫戴夫 = "懦夫戴夫";

    public const string 火力压制 = "火力压制";
    public const string 膝盖中了一箭 = "膝盖中了一箭";
    public const string 植物保护协会 = "植物保护协会";
    public const string 麦当劳 = "麦当劳";
    public const string 戴夫说话 = "戴夫说话！";
    public const string 这次一定 = "这次一定";
}
