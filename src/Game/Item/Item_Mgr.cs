/*
 * Keeps a per-run copy of the item data from a ScriptableObject group in two lists. The working
 * list holds costs such as 阳光 and 脑子 and the counts. The pool list holds the items that can still
 * be obtained, and the shop and random draws read from it. A game-start or "Init_Item" event
 * rebuilds both lists and attaches handlers to each pool entry's onGet. It then binds the
 * Item_Action_Base components on this GameObject to their items. Granting an item invokes the pool
 * entry's onGet chain, which can open the next quality tier, raise count events and register
 * skills.
 */
using Game.Character;
using Game.Health;
using Game.Skill;
using Game.Spawn;
using Game.UI;
using Game.UI.Panel;
using Sirenix.OdinInspector;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game.Item
{
    /// <summary>
    /// 物品管理器 - 负责物品系统的核心管理功能
    /// 实现物品数据管理、商店系统、技能集成等功能
    /// </summary>
    public class Item_Mgr : Singleton_Mono<Item_Mgr>
    {
        #region 序列化字段

        [SerializeField] private Item_Data_Group_SO item_Data_List_SO;     // 原始物品数据列表
        [SerializeField] private Item_UI_Slot item_UI_Prefab;             // 物品UI预制体

        [SerializeField] private List<string> lsit_Item_Start_Get;        // 游戏开始时获得的物品列表
        [SerializeField] private bool item_Start_Get;                     // 游戏开始时是否获得物品
        [SerializeField] public bool brain_Start_Get;                     // 游戏开始时是否获得脑子

        [SerializeField] private List<Item_Data_Base> list_Item_Data;       // 当前物品数据列表(具体物品持有数据)
        /// <summary>
        /// Rebuilt from list_Item_Data on every game start, and Check_Pool_Tag_Done appends to it
        /// at run time; only these entries carry the tier, count and skill handlers.
        /// </summary>
        [SerializeField] private List<Item_Data_Base> list_Item_Pool_Data; // 物品池数据列表(待获得的物品池)

        #endregion

        #region 私有字段

        /// <summary>
        /// Read by the parameterless Get_Item, which grants the pool item with this name.
        /// </summary>
        [SerializeField]
        private string item_Name; // 物品名称(可用于调试或指定获得特定物品)

        #endregion

        #region 编辑器方法

        /// <summary>
        /// 获取所有物品数据名称列表(用于编辑器下拉选择)
        /// </summary>
        /// <returns>所有物品数据名称列表</returns>
        public static System.Collections.IEnumerable Get_List_Data_Name()
        {
            // First() throws if no Item_Data_Group_SO is loaded, so these dropdown helpers need at
            // least one group asset present in memory.
            var list_Data = Resources.FindObjectsOfTypeAll<Item_Data_Group_SO>().First().data_List; // 获取物品数据列表
            var list_name = new ValueDropdownList<string>();

            foreach (var i in list_Data)
            {
                list_name.Add(i.name);
            }

            return list_name;
        }

        /// <summary>
        /// 获取所有物品名称和技能名称列表(用于编辑器下拉选择)
        /// </summary>
        /// <returns>所有物品和技能名称列表</returns>
        public static System.Collections.IEnumerable Get_List_Item_And_Skill_Name()
        {
            // Item names are listed before skill names, and a name found in both groups appears
            // twice in the dropdown.
            var listitem = Resources.FindObjectsOfTypeAll<Item_Data_Group_SO>().First().data_List; // 获取物品数据列表
            var list_name = new ValueDropdownList<string>();

            foreach (var i in listitem)
            {
                list_name.Add(i.name);
            }

            var listskill = Resources.FindObjectsOfTypeAll<Skill_Data_Group_SO>().First().data_List; // 获取技能数据列表
            foreach (var i in listskill)
            {
                list_name.Add(i.name);
            }

            return list_name;
        }

        /// <summary>
        /// 获取物品数据名称列表(用于编辑器下拉选择)
        /// </summary>
        /// <returns>物品数据名称列表</returns>
        System.Collections.IEnumerable Get_Item_Data_Name()
        {
            var list_name = new ValueDropdownList<string>();

            // Reads the runtime list, so it only yields names after On_Game_Start has built
            // list_Item_Data.
            foreach (var i in list_Item_Data)
            {
                list_name.Add(i.name);
            }

            return list_name;
        }

        #endregion

        #region 属性

        /// <summary>
        /// 获取阳光成本
        /// 通过名称在物品数据列表中查找，并返回成本值
        /// </summary>
        public float Item_Cost
        {
            // Requires list_Item_Data to hold an entry named 阳光; if none exists, Get_Item_Data
            // returns null and reading cost throws.
            get => Get_Item_Data(E_Item_Name.阳光.ToString()).cost;
        }

        /// <summary>
        /// 脑子成本
        /// 通过名称在物品数据列表中查找，并返回成本值
        /// </summary>
        public float Brain_Cost
        {
            get => Get_Item_Data(E_Item_Name.脑子.ToString()).cost;
        }

        #endregion

        #region 公共方法 - 物品成本管理  

        /// <summary>
        /// 添加物品成本(根据物品名称)
        /// </summary>
        /// <param name="itemName">物品名称</param>
        /// <param name="price">增加(正值)或减少(负值)的价格</param>
        public void Add_Item_Cost(string itemName, float price)
        {
            var target = Get_Item_Data(itemName);
            Add_Item_Cost(target, price);
        }

        /// <summary>
        /// 添加物品成本(根据物品数据对象)
        /// </summary>
        /// <param name="item">目标物品数据</param>
        /// <param name="price">要增加的价格</param>
        private void Add_Item_Cost(Item_Data_Base item, float price)
        {
            // 添加物品成本
            if (item != null)
            {
                // No lower bound is enforced here, so a negative price can push cost below zero;
                // Try_Add_Item_Cost is the checked path.
                item.cost += price;

                // Listeners receive the changed item, so one event covers every cost, whether it
                // is 阳光, 脑子 or any other.
                Event_Module.Cal(E_Event_Name_Item.Item_Cost_Change.ToString(), item);
            }
        }

        /// <summary>
        /// 尝试添加物品成本，带条件判断和失败回调
        /// 检查添加后成本是否仍为非负数，只有满足条件才执行
        /// </summary>
        /// <param name="itemName">物品名称</param>
        /// <param name="price">要增加的价格</param>
        /// <param name="action_False">条件不满足时执行的回调函数</param>
        /// <returns>是否成功添加</returns>
        public bool Try_Add_Item_Cost(string itemName, float price, UnityEngine.Events.UnityAction action_False = null)
        {
            var target = Get_Item_Data(itemName);

            // An unknown name returns false without invoking action_False, so callers cannot tell
            // a missing item from an unaffordable one.
            if (target == null)
            {
                return false;
            }

            // Example: cost 5 and price -3 gives 2, so the change is applied; price -6 would give
            // -1, so the change is rejected and action_False runs. A result of exactly zero is
            // allowed.
            if (target.cost + price >= 0)
            {
                Add_Item_Cost(target, price);

                return true;
            }
            else
            {
                action_False?.Invoke();

                return false;
            }
        }

        #endregion

        #region 公共方法 - 物品购买和获取

        /// <summary>
        /// 尝试购买商店中的物品
        /// 检查是否有足够的阳光进行购买，购买成功后从成本中扣除并获得物品
        /// </summary>
        /// <param name="item_Name">要购买的物品名称</param>
        /// <param name="maxDel">是否在购买后从商店中删除该物品(当前未使用)</param>
        /// <returns>购买是否成功</returns>
        public bool Try_Buy_Item(string item_Name, bool maxDel = false)
        {
            // The price comes from the pool entry, but it is paid from the 阳光 entry in the working
            // list.
            var target = Get_Item_Pool_Data(item_Name);

            // Example: pool cost 50 with 120 阳光 leaves 70 and grants the item; with 30 阳光 nothing
            // is deducted or granted. maxDel is not read.
            if (Try_Add_Item_Cost(E_Item_Name.阳光.ToString(), -target.cost)) // 检查是否有足够的阳光支付
            {
                // Runs the pool entry's onGet chain: the tier check, the count increase and event,
                // then any skill grant.
                Get_Item(target); // 获得购买的物品

                return true;
            }

            return false;
        }

        /// <summary>
        /// 将商店中所有商品的数量设置为最大值
        /// 用于商店刷新或其他需要重置商品数量的场景
        /// </summary>
        public void Item_Shop_All_Max()
        {
            foreach (var item in list_Item_Data)
            {
                // Only working-list entries are reset; pool entries keep their own counts.
                item.count = item.count_Max;
            }
        }

        /// <summary>
        /// 获取当前指定名称的物品
        /// 通过物品名称在物品池中查找对应物品并添加到玩家背包中
        /// </summary>
        private void Get_Item()
        {
            Get_Item(item_Name);
        }

        /// <summary>
        /// 获取指定名称的物品
        /// 通过物品名称在物品池中查找对应物品并添加到玩家背包中
        /// </summary>
        /// <param name="item_Name">物品名称</param>
        public void Get_Item(string item_Name)
        {
            var target = Get_Item_Pool_Data(item_Name);

            // A name missing from the pool gives null, which the next overload ignores.
            Get_Item(target);
        }

        /// <summary>
        /// 获取指定的物品数据
        /// 调用物品数据的onGet事件执行实际的物品获中逻辑
        /// </summary>
        /// <param name="item_Data">要获中的物品数据</param>
        public void Get_Item(Item_Data_Base item_Data)
        {
            if (item_Data != null)
            {
                // Handlers run in the order they were added: Check_Pool_Tag_Done, then
                // On_Item_Get, then Get_Skill for skill items.
                item_Data.onGet?.Invoke();
            }
        }

        #endregion

        #region Unity生命周期方法

        /// <summary>
        /// Unity启动时调用的方法
        /// 初始化事件监听等
        /// </summary>
        protected override void On_Awake()
        {
            // Each Del precedes its Add so that re-running Awake does not stack a second
            // subscription of On_Game_Start on the same event name.
            Event_Module.Del(E_Event_Name.Game_Start.ToString(), On_Game_Start);
            Event_Module.Add(E_Event_Name.Game_Start.ToString(), On_Game_Start);
            // "Init_Item" triggers the same full reset as Game_Start.
            Event_Module.Del("Init_Item", On_Game_Start);
            Event_Module.Add("Init_Item", On_Game_Start);
        }

        /// <summary>
        /// 游戏开始时的处理方法
        /// 重置物品数据，初始化物品池，设置事件监听，并给开始时获得的物品
        /// </summary>
        void On_Game_Start()
        {
            // The order matters: the pool copies from the fresh working list, and the action
            // binding looks up items in that list, so ReSet_List_Item_Data must run first.
            ReSet_List_Item_Data();
            ReSet_List_Item_Pool_Data();
            Set_List_Item_Pool_Data_Action();

            if (item_Start_Get)
            {
                foreach (var i in lsit_Item_Start_Get)
                {
                    // Start items are looked up in the pool, so a listed name that has no pool
                    // entry grants nothing.
                    Get_Item(i);
                }
            }

            if (brain_Start_Get)
            {
                // Adds 3 to the working-list 脑子 cost and raises Item_Cost_Change like any other
                // cost change.
                Add_Item_Cost(E_Item_Name.脑子.ToString(), 3);
            }
        }

        /// <summary>
        /// 设置指定名称物品的获得和初始化操作(重载方法)
        /// </summary>
        /// <param name="itemName">物品名称</param>
        /// <param name="onGet">获中物品时执行的方法</param>
        /// <param name="onInit">初始化时执行的方法</param>
        private void Set_Item_Data_Action(string itemName, UnityEngine.Events.UnityAction onGet, UnityEngine.Events.UnityAction onInit)
        {
            var target = Get_Item_Data(itemName);
            Set_Item_Data_Action(target, onGet, onInit);
        }

        /// <summary>
        /// 设置指定物品的获得和初始化操作
        /// 先移除已有的监听器，再重新添加新的监听器
        /// </summary>
        /// <param name="item">物品实例</param>
        /// <param name="onGet">获中物品时执行的方法</param>
        /// <param name="onInit">初始化时执行的方法</param>
        private void Set_Item_Data_Action(Item_Data_Base item, UnityEngine.Events.UnityAction onGet, UnityEngine.Events.UnityAction onInit)
        {
            // 设置指定物品名称的物品在获中和初始化时执行的方法
            if (item == null) return;

            // 先移除已有的监听器，防止重复添加
            onGet -= () => { On_Item_Get(item); };
            // The combined delegate runs the caller's onGet first and On_Item_Get second; a null
            // onGet leaves only On_Item_Get.
            onGet += () => { On_Item_Get(item); };

            onInit -= () => { };
            onInit += () => { };

            // onInit is attached to the item here, but nothing in this class invokes an item's
            // onInit.
            item.onInit -= onInit;
            item.onInit += onInit;

            item.onGet -= onGet;
            item.onGet += onGet;
        }

        #endregion

        #region 私有方法

        /// <summary>
        /// 重置物品数据列表
        /// 用原始数据重新创建具体物品数据列表(这是关键的数据初始化过程)
        /// 注意：这里不是对数据本身的重置，而是用原始数据重新创建实例
        /// </summary>
        private void ReSet_List_Item_Data()
        {
            //这里不是对数据本身的重置
            list_Item_Data = new List<Item_Data_Base>();

            foreach (var i in item_Data_List_SO.data_List)
            {
                // A new Item_Data_Base is built from each source entry on every reset, and the
                // icons are assigned separately after construction.
                var data = new Item_Data_Base(i);

                data.Show_Icon = i.Show_Icon;
                data.Lock_Icon = i.Lock_Icon;
                list_Item_Data.Add(data);
            }
        }

        /// <summary>
        /// 重置物品池数据列表
        /// 从具体物品数据列表中创建新的物品池数据列表
        /// 为每个物品设置获中时的处理逻辑
        /// </summary>
        private void ReSet_List_Item_Pool_Data()
        {
            // The pool is cleared in place, whereas list_Item_Data is replaced with a new list.
            list_Item_Pool_Data.Clear();

            foreach (var i in list_Item_Data)
            {
                var data = new Item_Data_Base(i);

                data.Show_Icon = i.Show_Icon;
                data.Lock_Icon = i.Lock_Icon;
                list_Item_Pool_Data.Add(data);
            }

            foreach (var item_Data in list_Item_Pool_Data)
            {
                // Each pool entry gets a tier check bound to its own tag and quality, plus
                // On_Item_Get for its count and event.
                Set_Item_Data_Action(item_Data, () => { Check_Pool_Tag_Done(item_Data.tag, item_Data.quality); }, null);

                if (item_Data.type == E_Item_Type.Skill.ToString())
                {
                    item_Data.onGet -= () => { Get_Skill(item_Data); };
                    // This is added after Set_Item_Data_Action, so the skill is granted only after
                    // the count has increased and the get event has been raised.
                    item_Data.onGet += () => { Get_Skill(item_Data); };
                }
            }
        }

        /// <summary>
        /// 检查并刷新物品池中的物品
        /// 当获得物品后，检查是否需要为物品池添加下一个等级的物品
        /// </summary>
        /// <param name="tag">物品标签</param>
        /// <param name="quality">物品品质</param>
        void Check_Pool_Tag_Done(string tag, int quality)
        {
            foreach (var i in list_Item_Pool_Data)
            {
                if (i.tag == tag)
                {
                    return;
                }
            }

            // Returns as soon as any pool entry still carries this tag. Only when the last item of
            // a tag has left the pool are the items of quality + 1 not yet in it appended, so a
            // tier opens only after its tag is used up.
            var list_Next = list_Item_Data.FindAll(i => i.quality == quality + 1 && Get_Item_Pool_Data(i.name) == null); // 获取下一个品质的物品

            // FindAll returns a list even when nothing matches, so an empty tier simply adds
            // nothing.
            if (list_Next != null)
            {
                foreach (var i in list_Next)
                {
                    // Built from the item list and given the handlers, as ReSet_List_Item_Pool_Data
                    // builds the pool.
                    var data = new Item_Data_Base(i) { Show_Icon = i.Show_Icon, Lock_Icon = i.Lock_Icon };
                    list_Item_Pool_Data.Add(data);
                    Set_Item_Data_Action(data, () => { Check_Pool_Tag_Done(data.tag, data.quality); }, null);
                    if (data.type == E_Item_Type.Skill.ToString()) data.onGet += () => { Get_Skill(data); };
                }
            }
        }

        /// <summary>
        /// 获得物品对应的技能
        /// 根据物品数据确定目标角色，并将技能添加到技能系统中
        /// </summary>
        /// <param name="Item_Data">物品数据引用</param>
        public void Get_Skill(Item_Data_Base Item_Data)
        {
            Character_Base owner = null;

            // The player owns the skill when the tag lacks "植物" or when the name contains "解锁";
            // otherwise the owner comes from the tagged prefab.
            if (!Item_Data.tag.Contains("植物") || Item_Data.name.Contains("解锁"))
            {
                owner = Character_Mgr.Singleton.Player;

                if (Item_Data.name.Contains("解锁"))
                {
                    // An item whose name contains "解锁" adds a Skill_Base_Spawn component to the
                    // player and registers that instance, then returns before the name-based
                    // Add_Skill below.
                    var @base = Character_Mgr.Singleton.Player.gameObject.AddComponent<Skill_Base_Spawn>();

                    @base.Set_Spawn_Data_Name(Item_Data.name);

                    @base.owner = Character_Mgr.Singleton.Player;

                    @base.Init();
                    Skill_Mgr.Singleton?.Add_Skill(@base, owner); // 添加技能到技能系统

                    return;
                }
            }
            else
            {
                GameObject target;

                if (Item_Data.tag.Contains("升级")) //特殊，需要添加派对植物
                {
                    // The prefab name is rebuilt from the second and third parts of the tag; for
                    // example, tag "x_y_z" gives "y_z". Such a tag needs at least three parts
                    // separated by "_".
                    var tag_Parts = Item_Data.tag.Split("_");
                    target = Spawn_Mgr.Singleton.Get_Prefab_Real($"{tag_Parts[1]}_{tag_Parts[2]}");
                }
                else
                {
                    target = Spawn_Mgr.Singleton.Get_Prefab_Real(Item_Data.tag);
                }

                // If the prefab has no Character_Base, owner stays null and Add_Skill receives
                // null.
                if (target.TryGetComponent(out Character_Base character))
                {
                    owner = character;
                }
            }

            Skill_Mgr.Singleton?.Add_Skill(Item_Data.name, owner); //添加技能到技能系统
        }

        /// <summary>
        /// 物品获中时的处理方法
        /// 增加物品数量，并触发相应的获中事件
        /// </summary>
        /// <param name="data">获中的物品数据</param>
        private void On_Item_Get(Item_Data_Base data)
        {
            // Counts are raised on the data object bound when the handler was built, which for
            // pool handlers is the pool entry.
            data.count++; // 增加物品数量

            // Shop items raise Item_Shop_Get with no argument, while other items raise Item_Get
            // with the data.
            if (data.shop)
            {
                Event_Module.Cal(E_Event_Name_Item.Item_Shop_Get.ToString()); // 触发商店获中事件
            }
            else
            {
                Event_Module.Cal(E_Event_Name_Item.Item_Get.ToString(), data); // 触发普通物品获中事件
            }
        }

        #endregion

        #region 物品池动作管理

        /// <summary>
        /// 设置物品池数据的事件动作
        /// 为每个支持动作的物品绑定相应的方法
        /// </summary>
        void Set_List_Item_Pool_Data_Action()
        {
            // Collects every Item_Action_Base component on this GameObject, whatever its subclass.
            var actions = GetComponents<Description.Item_Action_Base>();

            for (int i = 0; i < actions.Length; i++)
            {
                var item = actions[i];

                item.Init();
                // The indexer overwrites, so two actions with the same Item_Name leave only the
                // later one in the dictionary.
                dic_Item_Action[item.Item_Name] = item;

                // Binds onGet and onInit on the working-list entry, not on the pool entry, so this
                // onInit would call the action's Get with no picker.
                Set_Item_Data_Action(item.Item_Name, null,
                () =>
                {
                    item.Get(null);
                });
            }

            // The display list is rebuilt from the dictionary, which is never cleared here, so
            // keys from earlier runs stay and are updated by name.
            list_Item_Action.value.Clear();

            foreach (var pair in dic_Item_Action)
            {
                // Skips a key that is already present in the display list, keeping one row per
                // action name.
                if (list_Item_Action.value.Find(i => i.name == pair.Key) == null)
                {
                    list_Item_Action.value.Add(new Game_Data<Description.Item_Action_Base>(pair.Key, pair.Value));
                }
            }
        }

        /// <summary>
        /// Maps each action's Item_Name to the component found on the last binding pass.
        /// </summary>
        Dictionary<string, Description.Item_Action_Base> dic_Item_Action = new Dictionary<string, Description.Item_Action_Base>();

        [SerializeField]
        Game_Data_List<Description.Item_Action_Base> list_Item_Action = new Game_Data_List<Description.Item_Action_Base>();

        /// <summary>
        /// 根据品质获取物品池数据列表
        /// 返回指定品质等级的物品列表
        /// </summary>
        /// <param name="quality">物品品质等级</param>
        /// <returns>指定品质的物品列表</returns>
        List<Item_Data_Base> Get_List_Item_Pool_Data(int quality)
        {
            // Matches quality exactly; for example, quality 2 returns only pool entries whose
            // quality is 2.
            return list_Item_Pool_Data.FindAll(i => i.quality == quality);
        }

        /// <summary>
        /// 获取商店物品池数据列表
        /// 过滤出可在商店中显示的物品
        /// </summary>
        /// <returns>商店中可用的物品数据列表</returns>
        public List<Item_Data_Base> Get_List_Item_Pool_Data()
        {
            // Works on a copy, so removing entries here leaves the pool itself untouched.
            var list = new List<Item_Data_Base>(list_Item_Pool_Data);

            list.RemoveAll(i => !i.shop);

            list.RemoveAll(i => i == null);

            return list;
        }

        /// <summary>
        /// 获取指定名称的物品数据
        /// </summary>
        /// <param name="itemName">物品名称</param>
        /// <returns>物品数据实例，找不到时返回null</returns>
        public Item_Data_Base Get_Item_Data(string itemName)
        {
            // Returns the first entry with a matching name, or null when the list is null or
            // nothing matches.
            return list_Item_Data?.Find(i => i.name == itemName);
        }

        /// <summary>
        /// 获取指定枚举类型的物品数据
        /// </summary>
        /// <param name="itemName">物品枚举类型</param>
        /// <returns>物品数据实例</returns>
        public Item_Data_Base Get_Item_Data(E_Item_Name itemName)
        {
            return Get_Item_Data(itemName.ToString());
        }

        /// <summary>
        /// 获取物品数据列表
        /// </summary>
        /// <returns>物品数据列表</returns>
        public List<Item_Data_Base> Get_List_Item_Data()
        {
            return list_Item_Data;
        }

        /// <summary>
        /// 获取指定名称的物品池数据
        /// </summary>
        /// <param name="itemName">物品名称</param>
        /// <returns>物品池数据实例，找不到时返回null</returns>
        public Item_Data_Base Get_Item_Pool_Data(string itemName)
        {
            // Looks only at the pool list and returns the first match or null.
            return list_Item_Pool_Data.Find(i => i.name == itemName);
        }

        /// <summary>
        /// 从物品池数据列表中删除指定名称的物品
        /// </summary>
        /// <param name="itemName">要删除的物品名称</param>
        public void Del_Item_Pool_Data(string itemName)
        {
            var target = Get_Item_Pool_Data(itemName);

            if (target != null)
            {
                // Removes only the first entry with this name.
                list_Item_Pool_Data.Remove(target);
            }
        }

        /// <summary>
        /// 获取商店物品池中的随机物品
        /// 从可用商店物品中随机选择一个返回
        /// </summary>
        /// <returns>随机选中的商店物品，没有可用物品时返回null</returns>
        public Item_Data_Base Get_Item_Pool_Shop_Data()
        {
            var list = Get_List_Item_Pool_Data();

            if (list.Count <= 0)
            {
                return null;
            }

            // Random.Range with integer arguments excludes the upper bound; with 3 shop items, the
            // index is 0, 1 or 2.
            return list[UnityEngine.Random.Range(0, list.Count)];
        }

        #endregion

        /// <summary>
        /// 物品相关事件名称
        /// </summary>
        [Event_Enum]
        public enum E_Event_Name_Item
        {
            /// <summary>
            /// Only Item_Cost_Change, Item_Get and Item_Shop_Get are raised in this class.
            /// </summary>
            Item_Cost_Change = 0,
            Item_Get = 1,
            Item_Shop_Get = 2,
            Item_Shop_Refresh = 3,
            Item_Shop_Refresh_Done = 4,
            Item_Shop_Remove = 5,
        }
    }

    namespace Description
    {
        /// <summary>
        /// 物品动作基类 - 所有物品动作继承的基础类
        /// </summary>
        public abstract class Item_Action_Base : MonoBehaviour
        {
            /// <summary>
            /// Filled only by OnValidate from Skill_Name, so subclasses that read it at run time
            /// depend on the value saved in the editor.
            /// </summary>
            [SerializeField] protected string item_Name; // 物品名称

            [SerializeField] protected Item_Data_Base data; // 物品数据引用

            /// <summary>
            /// 获取技能名称（抽象方法，必须被子类实现）
            /// </summary>
            /// <returns>技能名称</returns>
            protected abstract string Skill_Name();

            /// <summary>
            /// 物品获得时的调用方法（抽象方法，必须被子类实现）
            /// </summary>
            protected abstract void Invoke();

            #region 公共属性

            /// <summary>
            /// 物品名称属性
            /// </summary>
            public string Item_Name
            {
                // Keys the action by the subclass's Skill_Name result, not by the serialized
                // item_Name field.
                get => Skill_Name();
            }

            #endregion

            #region Unity生命周期方法

            /// <summary>
            /// Unity验证方法 - 编辑器中验证时调用
            /// 更新物品名称
            /// </summary>
            void OnValidate()
            {
                item_Name = Skill_Name();
            }

            /// <summary>
            /// Unity初始化方法 - 初始化时调用一次
            /// 设置事件监听
            /// </summary>
            public virtual void Awake()
            {
                // Subclasses that override Awake without calling the base version do not subscribe
                // to Event_Trigger.
                if (TryGetComponent(out Event_Trigger trigger))
                {
                    trigger.onTrigger.AddListener(Get);
                }
            }

            #endregion

            #region 公共方法

            /// <summary>
            /// 初始化物品动作
            /// 获取对应的物品数据
            /// </summary>
            public virtual void Init()
            {
                // Reads from the manager's working list, so data is null until On_Game_Start has
                // built that list or if no entry matches.
                data = Item_Mgr.Singleton.Get_Item_Data(Item_Name);
            }

            /// <summary>
            /// 获得物品时的具体处理方法
            /// 子类可重写此方法实现特定物品的获中逻辑
            /// </summary>
            /// <param name="geter">物品拾取者对象</param>
            public virtual void Get(GameObject geter)
            {
                // Calling Init again refreshes data on every pickup, so actions that were found
                // before a reset still see the rebuilt list.
                Init(); // 初始化
                Invoke(); // 执行物品动作

                if (TryGetComponent(out Audio.Audio_Player audio))
                {
                    audio.Play_Audio("Get"); // 播放拾取音效
                }

                // Any exception while building or showing the info panel, such as data or its icon
                // being null, is caught and ignored after the action has already run.
                try
                {
                    UI_Module.Show_Info(new UI_Info_Data() // 显示物品信息
                    {
                        title = data.name,
                        type = E_UI_Info_Type.Normal,
                        info = data.Get_Info_Str(),
                        pos = E_UI_Info_Pos.Left,
                        sprite = data.icon.Value
                    }, 1);
                }
                catch
                {

                }
            }

            #endregion
        }

        /// <summary>
        /// 物品消耗动作 - 处理检查类物品的消耗逻辑
        /// </summary>
        public class Item_Action_Cost : Item_Action_Base
        {
            public string Item_name; // 物品名称

            /// <summary>
            /// Unity唤醒方法 - 初始化时调用
            /// 设置物品消耗监听
            /// </summary>
            public override void Awake()
            {
                // Replaces the base Awake, so this action reacts to Item_take.Take_sum and not to
                // Event_Trigger.
                if (TryGetComponent(out Item_take item_Take))
                {
                    item_Take.Take_sum.RemoveListener(Get);
                    item_Take.Take_sum.AddListener(Get);
                }
            }

            /// <summary>
            /// 获取技能名称
            /// </summary>
            /// <returns>技能名称</returns>
            protected override string Skill_Name()
            {
                return Item_name;
            }

            /// <summary>
            /// 执行物品消耗逻辑
            /// 按随机值与倍率增加物品成本并触发相关事件
            /// </summary>
            protected override void Invoke()
            {
                var item = Item_Mgr.Singleton.Get_Item_Data(item_Name);

                // Example: a random cost_Up of 4 with cost_Mult 1.5 adds 6 to the item's cost and
                // raises Item_Cost_Change.
                Item_Mgr.Singleton?.Add_Item_Cost(item_Name, item.cost_Up.Random * item.cost_Mult); // 增加物品成本

                // Player.take_Sum and the "sumer_acm" event run after the cost change, so their
                // listeners see the updated value.
                Character_Mgr.Singleton.Player.take_Sum?.Invoke(); // 触发拥有总数事件
                Event_Module.Cal("sumer_acm");
            }
        }

        /// <summary>
        /// 血药动作 - 恢复生命值
        /// 按物品倍率恢复最大生命值
        /// </summary>
        public class Item_Action_Health : Item_Action_Base
        {
            /// <summary>
            /// 获取技能名称
            /// </summary>
            /// <returns>血药物品名称</returns>
            protected override string Skill_Name()
            {
                return E_Item_Name.血药.ToString();
            }

            /// <summary>
            /// 执行物品消耗逻辑
            /// 按物品倍率恢复最大生命值
            /// </summary>
            protected override void Invoke()
            {
                if (Character_Mgr.Singleton.Player.TryGetComponent(out I_Health I_Health))
                {
                    var item = Item_Mgr.Singleton.Get_Item_Data(item_Name);
                    var health = I_Health.Health;

                    if (health != null)
                    {
                        // The heal scales with maximum health; for example, a maximum of 200 with
                        // cost_Mult 0.25 heals 50.
                        health.Heal(health.Get_Health_Max() * item.cost_Mult);
                    }
                }
            }
        }

        /// <summary>
        /// 阳光动作 - 处理阳光物品的获得和移动逻辑
        /// </summary>
        public class Item_Action_Sun : Item_Action_Base
        {
            /// <summary>
            /// 唤醒方法 - 初始化时调用
            /// 设置阳光获得监听
            /// </summary>
            public override void Awake()
            {
                if (TryGetComponent(out Item_take item_Take))
                {
                    item_Take.Take_sum.RemoveListener(Get);
                    item_Take.Take_sum.AddListener(Get);
                }
            }

            /// <summary>
            /// 调用方法
            /// 使阳光物品向成本控制面板移动
            /// </summary>
            protected override void Invoke()
            {
                if (TryGetComponent(out Collider collider))
                {
                    // The collider is disabled so the object cannot be picked up again while it
                    // flies to the panel.
                    collider.enabled = false;
                }

                StartCoroutine(C_Invoke());
            }

            /// <summary>
            /// 内部使用方法 - 阳光移动协程
            /// </summary>
            /// <returns></returns>
            System.Collections.IEnumerator C_Invoke()
            {
                var go = UI_Module.Get_Panel(E_UI_Panel_Name.UI_Panel_Control.ToString());

                // If the control panel or its cost position is missing, the coroutine ends without
                // re-enabling the collider or returning the object to the pool.
                if (go != null && go is UI_Panel_Control)
                {
                    var console = go as UI_Panel_Control;

                    if (console.item_Cost_Pos != null)
                    {
                        // The stop point is computed once, but each frame's tween re-reads the
                        // panel position.
                        var world_Pos = Camera.main.ScreenToWorldPoint(console.item_Cost_Pos.transform.position);

                        // The loop ends once the object is within 2 world units of the stop point;
                        // each iteration starts a new 1-second tween toward the target.
                        while (Vector3.Distance(transform.position, world_Pos) > 2)
                        {
                            PrimeTween.Tween.Position(transform, Camera.main.ScreenToWorldPoint(console.item_Cost_Pos.transform.position), 1);
                            yield return null;
                        }

                        if (TryGetComponent(out Collider collider))
                        {
                            // The collider is re-enabled before pooling so that a reused instance
                            // can be picked up again.
                            collider.enabled = true;
                        }

                        // Only an active object is returned, so the object is not handed to the
                        // pool once it has been deactivated.
                        if (gameObject.activeSelf)
                        {
                            Spawn_Mgr.Singleton.Retrun(gameObject, Attack_Type.other);
                        }
                    }
                }
                yield return null;
            }

            /// <summary>
            /// 回收对象到池中
            /// </summary>
            public void Return_pool()
            {
                // Returns the object with the same Attack_Type as the end of the flight coroutine.
                Spawn_Mgr.Singleton.Retrun(gameObject, Attack_Type.other);
            }

            /// <summary>
            /// 获取技能名称
            /// </summary>
            /// <returns>返回空字符串</returns>
            protected override string Skill_Name()
            {
                return ""; // 返回空字符串，阳光不依赖技能名称
            }
        }
    }
}
