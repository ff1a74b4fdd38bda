// 由 Game_Input_Map.inputactions 生成的输入包装 (Input System "Generate C# Class" 的样式)
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.InputSystem;

public partial class @Game_Input_Map : IInputActionCollection2, IDisposable
{
    /// <summary>
    /// Built in the constructor, so each wrapper has its own asset.
    /// </summary>
    public InputActionAsset asset { get; }
    public @Game_Input_Map()
    {
        // The JSON defines a Game map whose Vector2 Move comes from two 2DVector composites, WASD
        // and the arrow keys, and a UI map whose Cancel button is bound to Escape; there are no
        // control schemes.
        asset = InputActionAsset.FromJson(@"{
    ""name"": ""Game_Input_Map"",
    ""maps"": [
        {
            ""name"": ""Game"",
            ""id"": ""6f1c2a0e-8d5b-4c3e-9a47-1b2d3e4f5a01"",
            ""actions"": [
                { ""name"": ""Move"", ""type"": ""Value"", ""id"": ""6f1c2a0e-8d5b-4c3e-9a47-1b2d3e4f5a02"", ""expectedControlType"": ""Vector2"" }
            ],
            ""bindings"": [
                { ""name"": ""WASD"", ""id"": ""6f1c2a0e-8d5b-4c3e-9a47-1b2d3e4f5a10"", ""path"": ""2DVector"", ""action"": ""Move"", ""isComposite"": true, ""isPartOfComposite"": false },
                { ""name"": ""up"", ""id"": ""6f1c2a0e-8d5b-4c3e-9a47-1b2d3e4f5a11"", ""path"": ""<Keyboard>/w"", ""action"": ""Move"", ""isComposite"": false, ""isPartOfComposite"": true },
                { ""name"": ""down"", ""id"": ""6f1c2a0e-8d5b-4c3e-9a47-1b2d3e4f5a12"", ""path"": ""<Keyboard>/s"", ""action"": ""Move"", ""isComposite"": false, ""isPartOfComposite"": true },
                { ""name"": ""left"", ""id"": ""6f1c2a0e-8d5b-4c3e-9a47-1b2d3e4f5a13"", ""path"": ""<Keyboard>/a"", ""action"": ""Move"", ""isComposite"": false, ""isPartOfComposite"": true },
                { ""name"": ""right"", ""id"": ""6f1c2a0e-8d5b-4c3e-9a47-1b2d3e4f5a14"", ""path"": ""<Keyboard>/d"", ""action"": ""Move"", ""isComposite"": false, ""isPartOfComposite"": true },
                { ""name"": ""Arrows"", ""id"": ""6f1c2a0e-8d5b-4c3e-9a47-1b2d3e4f5a20"", ""path"": ""2DVector"", ""action"": ""Move"", ""isComposite"": true, ""isPartOfComposite"": false },
                { ""name"": ""up"", ""id"": ""6f1c2a0e-8d5b-4c3e-9a47-1b2d3e4f5a21"", ""path"": ""<Keyboard>/upArrow"", ""action"": ""Move"", ""isComposite"": false, ""isPartOfComposite"": true },
                { ""name"": ""down"", ""id"": ""6f1c2a0e-8d5b-4c3e-9a47-1b2d3e4f5a22"", ""path"": ""<Keyboard>/downArrow"", ""action"": ""Move"", ""isComposite"": false, ""isPartOfComposite"": true },
                { ""name"": ""left"", ""id"": ""6f1c2a0e-8d5b-4c3e-9a47-1b2d3e4f5a23"", ""path"": ""<Keyboard>/leftArrow"", ""action"": ""Move"", ""isComposite"": false, ""isPartOfComposite"": true },
                { ""name"": ""right"", ""id"": ""6f1c2a0e-8d5b-4c3e-9a47-1b2d3e4f5a24"", ""path"": ""<Keyboard>/rightArrow"", ""action"": ""Move"", ""isComposite"": false, ""isPartOfComposite"": true }
            ]
        },
        {
            ""name"": ""UI"",
            ""id"": ""6f1c2a0e-8d5b-4c3e-9a47-1b2d3e4f5b01"",
            ""actions"": [
                { ""name"": ""Cancel"", ""type"": ""Button"", ""id"": ""6f1c2a0e-8d5b-4c3e-9a47-1b2d3e4f5b02"", ""expectedControlType"": ""Button"" }
            ],
            ""bindings"": [
                { ""name"": """", ""id"": ""6f1c2a0e-8d5b-4c3e-9a47-1b2d3e4f5b10"", ""path"": ""<Keyboard>/escape"", ""action"": ""Cancel"", ""isComposite"": false, ""isPartOfComposite"": false }
            ]
        }
    ],
    ""controlSchemes"": []
}");
        // Game
        m_Game = asset.FindActionMap("Game", throwIfNotFound: true);
        // throwIfNotFound makes the constructor throw if the JSON lacks a name; the results are
        // cached in readonly fields.
        m_Game_Move = m_Game.FindAction("Move", throwIfNotFound: true);
        // UI
        m_UI = asset.FindActionMap("UI", throwIfNotFound: true);
        m_UI_Cancel = m_UI.FindAction("Cancel", throwIfNotFound: true);
    }

    /// <summary>
    /// The asset is disabled and destroyed, so this wrapper can't be used afterwards.
    /// </summary>
    public void Dispose()
    {
        asset.Disable();
        UnityEngine.Object.Destroy(asset);
    }

    /// <summary>
    /// Enumerates every action in the asset.
    /// </summary>
    public IEnumerator<InputAction> GetEnumerator() => asset.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    public IEnumerable<InputBinding> bindings => asset.bindings;
    /// <summary>
    /// Returns null for an unknown name unless throwIfNotFound is true.
    /// </summary>
    public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false) => asset.FindAction(actionNameOrId, throwIfNotFound);

    // Game
    private readonly InputActionMap m_Game;
    private readonly InputAction m_Game_Move;
    /// <summary>
    /// Only wraps the wrapper reference; all state lives in the wrapper, so a new copy on each
    /// access is cheap.
    /// </summary>
    public struct GameActions
    {
        private @Game_Input_Map m_Wrapper;
        public GameActions(@Game_Input_Map wrapper) { m_Wrapper = wrapper; }
        public InputAction @Move => m_Wrapper.m_Game_Move;
        public InputActionMap Get() { return m_Wrapper.m_Game; }
        /// <summary>
        /// Enable and Disable act on the whole Game map and leave the UI map as it is.
        /// </summary>
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
    }
    /// <summary>
    /// A new struct on every access, all pointing at the same map.
    /// </summary>
    public GameActions @Game => new GameActions(this);

    // UI
    private readonly InputActionMap m_UI;
    private readonly InputAction m_UI_Cancel;
    /// <summary>
    /// Same pattern as GameActions, for the UI map.
    /// </summary>
    public struct UIActions
    {
        private @Game_Input_Map m_Wrapper;
        public UIActions(@Game_Input_Map wrapper) { m_Wrapper = wrapper; }
        public InputAction @Cancel => m_Wrapper.m_UI_Cancel;
        public InputActionMap Get() { return m_Wrapper.m_UI; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
    }
    /// <summary>
    /// A new struct on every access over the same UI map.
    /// </summary>
    public UIActions @UI => new UIActions(this);
}
