using Game.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Game.Item
{
    /// <summary>
    /// Shows one item: icon, name, info, count and cost. A Dave_skill slot (Grow) buys its item
    /// with 脑子 when clicked; the Store replaces the button's listeners and buys itself.
    /// </summary>
    public class Item_UI_Slot : MonoBehaviour
    {
        #region 组件
        public Image image_Icon;
        public Image image_Lock;
        public UI_Text cost_UI;
        public Button Button_Click;
        [SerializeField] private TMP_Text text_Name;
        [SerializeField] private TMP_Text text_Info;
        [SerializeField] private TMP_Text text_Count;
        #endregion

        #region 数据
        public Item_Data_Base Data { get; private set; }
        private Slot_Type slot_Type;

        /// <summary>
        /// Raised when the buyer cannot pay.
        /// </summary>
        public event UnityAction onGetCant;
        /// <summary>
        /// Raised after a purchase.
        /// </summary>
        public event UnityAction onBuy;
        #endregion

        private void Awake()
        {
            if (Button_Click != null) Button_Click.onClick.AddListener(Buy);
        }

        public void Init(Item_Data_Base data, Slot_Type type)
        {
            Data = data;
            slot_Type = type;
            Rf_UI();
        }

        /// <summary>
        /// Redraws from Data (nothing when there is none).
        /// </summary>
        public void Rf_UI()
        {
            if (Data == null) return;

            if (image_Icon != null) image_Icon.sprite = Data.icon?.Value;
            if (text_Name != null) text_Name.text = string.IsNullOrEmpty(Data.item_Name) ? Data.name : Data.item_Name;
            if (text_Info != null) text_Info.text = Data.Get_Info_Str();
            if (text_Count != null) text_Count.text = Data.Get_Count_Range_Str();
            if (cost_UI != null) cost_UI.Set_Text(Data.cost);
        }

        /// <summary>
        /// Dave's items cost their price in 脑子; a maxed item is not sold. Once bought the offer
        /// is spent.
        /// </summary>
        void Buy()
        {
            if (slot_Type != Slot_Type.Dave_skill || Data == null || Data.Count_Is_Max) return;

            if (!Singleton_Mono<Item_Mgr>.Singleton.Try_Add_Item_Cost(E_Item_Name.脑子.ToString(), -Data.cost, onGetCant)) return;

            Data.onGet?.Invoke();
            Button_Click.interactable = false;
            Rf_UI();
            onBuy?.Invoke();
        }
    }
}
