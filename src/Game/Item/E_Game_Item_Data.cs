/*
 * Item data keys marked Game_Data_Type; they reappear in E_Game_Data at values 9–13.
 */
namespace Game.Item
{
    [Game_Data_Type]
    public enum E_Game_Item_Data {
        道具_指定_价格_倍率,
        道具_指定_数量_上限,
        道具_所有_价格_倍率,
        道具_所有_数量_上限,
        技能_等级,
    }
}
