/*
 * Builds characters, managers, bullets and a state machine in code, drives them through Take_Hurt,
 * Take_Dead, Weapon_Bullet.Init and State_Machine.Switch_State, and checks health, events, kill
 * counters and timing. Make and New_Mgr are the shared builders. Make keeps each object inactive
 * until its Character_Data_Base is assigned, so activation sees filled data. New_Mgr writes each
 * manager into Singleton_Mono's private static slot through Set_Singleton. That slot outlives a
 * test, so tests that install managers clear it and destroy the objects in finally blocks before
 * the next test of the Engine collection runs.
 */
using System.Collections.Generic;
using System.Reflection;
using Game.Character;
using Game.FSM;
using Game.Health;
using Game.Spawn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Character_Base damage and death, Weapon_Bullet hits, state timing (built in code on the stand-in engine).</summary>
    [Collection("Engine")]
    public class Character_Tests
    {
        /// <summary>
        /// The fight and shoot defences default to zero, which leaves damage of those types
        /// unchanged, and damage is fixed at 5. That 5 is the per-hit loss the bullet test expects
        /// (100 − 5 = 95).
        /// </summary>
        static Character_Base Make(string name, int team, float health, Vector3 pos, float defd_Fight = 0, float defd_Shoot = 0, int score = 0)
        {
            var go = new GameObject(name);
            // On an inactive object, AddComponent does not run Awake, so nothing starts until the
            // SetActive(true) below, after data.normal is filled.
            go.SetActive(false);
            go.layer = 6;
            go.transform.position = pos;
            go.AddComponent<SphereCollider>();
            go.AddComponent<Health_Base>();
            var c = go.AddComponent<Character_Base>();
            c.data.normal = new Character_Data_Base
            {
                name = name, team = team, health = health, damage = 5, score = score,
                defd_Type_Fight_Mult = defd_Fight, defd_Type_Shoot_Mult = defd_Shoot,
            };
            go.SetActive(true); // Awake + OnEnable: full health, joins its group
            return c;
        }

        /// <summary>
        /// The object stays inactive, so the manager's own start-up never runs; the test fills only
        /// the singleton slot.
        /// </summary>
        static T New_Mgr<T>() where T : Singleton_Mono<T>
        {
            var go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            return Set_Singleton(go.AddComponent<T>());
        }

        // Managers as the boot would hold them, without their event registrations.
        static T Set_Singleton<T>(T value) where T : Singleton_Mono<T>
        {
            // Each closed type Singleton_Mono<T> has its own static field, and null as the target
            // is how a static field is set. A null value clears the slot, which the finally blocks
            // rely on.
            typeof(Singleton_Mono<T>).GetField("singleton", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
            return value;
        }

        [Fact]
        public void Take_Hurt_applies_defence_of_the_attack_type()
        {
            // The expected values below show damage scaled by one minus the defence of the attack
            // type: 20 × (1 − 0.5) = 10 and 10 × (1 − 0.2) = 8.
            var c = Make("僵尸_测试甲", E_Team.Enemy, 100, Vector3.zero, defd_Fight: 0.5f, defd_Shoot: 0.2f);
            // onHurt is raised on every hit (3 in total), while the callback passed to Take_Hurt
            // counts only on the first call, the only one that supplies it.
            int hurt_Events = 0, hurt_Calls = 0;
            c.onHurt.AddListener((atker, pos) => hurt_Events++);

            c.Take_Hurt(20, null, Attack_Type.player_fight, h => hurt_Calls++); // ×0.5 → 10
            Assert.Equal(90, c.Health.Get_Health_Cur(), 3);
            c.Take_Hurt(10, null, Attack_Type.player_shoot); // ×0.8 → 8
            Assert.Equal(82, c.Health.Get_Health_Cur(), 3);
            c.Take_Hurt(10, null, Attack_Type.other); // no multiplier
            Assert.Equal(72, c.Health.Get_Health_Cur(), 3);
            Assert.Equal(3, hurt_Events);
            Assert.Equal(1, hurt_Calls);
            Object.DestroyImmediate(c.gameObject);
        }

        [Fact]
        public void Death_leaves_group_raises_onDead_and_counts_the_kill()
        {
            var mgr = New_Mgr<Character_Mgr>();
            var wave = New_Mgr<Wave_Mgr>();
            // Starting at 3 lets a counted kill show as a drop to 2, while Sum_Kill_Count rises
            // from 0 to 1.
            wave.Kill_Count = 3;
            try
            {
                var z = Make("僵尸_测试乙", E_Team.Enemy, 10, new Vector3(5, 0, 5), score: 7);
                // Activation in Make has put the character into the Character_Mgr group keyed by
                // its name.
                Assert.Contains(z, mgr.Get_Character_Group("僵尸_测试乙"));
                var killer = new GameObject("killer");
                GameObject dead_By = null;
                // The static score is read before the kill, and only the difference of 7 is
                // checked, because earlier tests may have added to it.
                int kills = 0, score = GameManager.Game_Score;
                z.onDead.AddListener((k, pos) => dead_By = k);

                // 15 damage against 10 health kills on the first call. On the second call kills
                // stays at 1, so the death callback does not run again.
                z.Take_Hurt(15, killer, Attack_Type.player_fight, null, (h, k) => kills++);
                z.Take_Hurt(15, killer, Attack_Type.player_fight, null, (h, k) => kills++); // already dead

                Assert.DoesNotContain(z, mgr.Get_Character_Group("僵尸_测试乙"));
                Assert.Same(killer, dead_By);
                Assert.False(z.Health.enabled);
                Assert.Equal(1, kills);
                Assert.Equal(2, wave.Kill_Count);
                Assert.Equal(1, wave.Sum_Kill_Count);
                Assert.Equal(score + 7, GameManager.Game_Score);
                int deaths = 0;
                // The listener sits on the Health_Base itself, which has already been disabled by
                // the death.
                z.Health.onDead.AddListener(t => deaths++);
                z.Health.Hurt(5, Attack_Type.player_fight); // a hit at zero is no second death
                Assert.Equal(0, deaths);
                Object.DestroyImmediate(killer);
            }
            finally
            {
                // The slots are cleared before the objects are destroyed, so no later test finds a
                // destroyed manager as the singleton.
                Set_Singleton<Character_Mgr>(null);
                Set_Singleton<Wave_Mgr>(null);
                Object.DestroyImmediate(mgr.gameObject);
                Object.DestroyImmediate(wave.gameObject);
            }
        }

        [Fact]
        public void Wave_clear_kills_without_counting()
        {
            var wave = New_Mgr<Wave_Mgr>();
            wave.Kill_Count = 3;
            try
            {
                var z = Make("僵尸_测试丙", E_Team.Enemy, 50, Vector3.zero, score: 7);
                // With Attack_Type.system and the wave object as the killer, the health is
                // disabled, but both kill counters keep their starting values.
                z.Take_Dead(wave.gameObject, Attack_Type.system);
                Assert.False(z.Health.enabled);
                Assert.Equal(3, wave.Kill_Count);
                Assert.Equal(0, wave.Sum_Kill_Count);
            }
            finally
            {
                Set_Singleton<Wave_Mgr>(null);
                Object.DestroyImmediate(wave.gameObject);
            }
        }

        [Fact]
        public void Bullet_hits_other_team_up_to_its_count_then_leaves()
        {
            var shooter = Make("植物_测试", E_Team.Player, 100, new Vector3(0, 0, -5));
            // The ally shares the shooter's team, so its health must stay at 100 while both
            // enemies are hit.
            var ally = Make("植物_测试友", E_Team.Player, 100, new Vector3(1, 0, 0));
            var near = Make("僵尸_测试近", E_Team.Enemy, 100, new Vector3(2, 0, 0));
            var far = Make("僵尸_测试远", E_Team.Enemy, 100, new Vector3(3, 0, 0));
            var bullet = new GameObject("bullet").AddComponent<Weapon_Bullet>();
            int hits = 0;
            // Init's last argument is 1, and the extra hit added here makes the bullet end after 2
            // hits.
            bullet.onInit += b => b.Change_Count(1); // as skill 6: one more hit
            bullet.Init(shooter, far.transform, shooter.data.normal.team, Attack_Type.player_shoot, 1);
            bullet.onHit += h => hits++;

            Stand_In.Run_Frames(60);

            Assert.Equal(2, hits);
            Assert.Equal(100, ally.Health.Get_Health_Cur(), 3);
            // Each enemy is hit once for the character damage of 5 that Make sets: 100 − 5 = 95.
            Assert.Equal(95, near.Health.Get_Health_Cur(), 3);
            Assert.Equal(95, far.Health.Get_Health_Cur(), 3);
            Assert.True(bullet == null); // no pool: destroyed

            // Back in its pool between shots, a bullet keeps no handler of the last shot.
            var again = new GameObject("bullet2").AddComponent<Weapon_Bullet>();
            int inits = 0;
            // Each pass adds a new onInit handler, calls Init, and then cycles the object off and
            // on. A total of 2 instead of 1 + 2 = 3 shows that the first pass's handler is gone
            // before the second Init.
            for (int i = 0; i < 2; i++)
            {
                again.onInit += b => inits++;
                again.Init(shooter, far.transform, shooter.data.normal.team, Attack_Type.player_shoot);
                again.gameObject.SetActive(false);
                again.gameObject.SetActive(true);
            }
            Assert.Equal(2, inits);
            Object.DestroyImmediate(again.gameObject);
            foreach (var c in new[] { shooter, ally, near, far }) Object.DestroyImmediate(c.gameObject);
        }

        [Fact]
        public void State_Machine_times_a_state_by_its_own_clip_and_speed_and_a_flame_leaves_the_bus()
        {
            // Idle lasts 1 s and loops, and Atk lasts 0.5 s. With state_Speed 2 on Atk, the
            // expected duration is 0.5 / 2 = 0.25 s.
            var ctrl = new RuntimeAnimatorController { @default = "Idle" };
            ctrl.states.Add(new Animator_State { name = "Idle", length = 1, loop = true });
            ctrl.states.Add(new Animator_State { name = "Atk", length = 0.5f });
            var go = new GameObject("T_FSM");
            go.AddComponent<Animator>().runtimeAnimatorController = ctrl;
            var fsm = go.AddComponent<State_Machine>();
            var idle = ScriptableObject.CreateInstance<State_Character_Idle>();
            var atk = ScriptableObject.CreateInstance<State_Character_Atk>();
            Boot_Tests.Set(idle, "state_Name", "Idle");
            Boot_Tests.Set(atk, "state_Name", "Atk");
            Boot_Tests.Set(atk, "state_Speed", 2f);
            Boot_Tests.Set(fsm, "states", new List<State_Character> { idle, atk });
            fsm.Init(null);
            Assert.True(fsm.Switch_State("Atk"));
            Assert.Equal(0.25f, fsm.Anim_Duration_Lenth, 3); // the Atk clip at speed 2, not the Idle clip
            // 0.15 s is short of 0.25 s, so the clip is not done; after 0.30 s in total it is.
            Stand_In.Run_Seconds(0.15f);
            Assert.False(fsm.Is_Anim_Done);
            Stand_In.Run_Seconds(0.15f);
            Assert.True(fsm.Is_Anim_Done);
            Object.DestroyImmediate(go);

            // A destroyed flame is not reached by a later Hide_fire.
            var fire = new GameObject("T_Fire");
            fire.AddComponent<Animator>();
            var flame = fire.AddComponent<Shoot_Fire>();
            flame.fire_sprite = fire.AddComponent<SpriteRenderer>();
            // One frame runs first, so the flame has started before Is_Fire is set and the object
            // is destroyed.
            Stand_In.Run_Frames(1);
            flame.Is_Fire = true;
            Object.DestroyImmediate(fire);
            Event_Module.Cal("Hide_fire");
            // Is_Fire is still true on the destroyed component, which shows that no Hide_fire
            // handler of it ran.
            Assert.True(flame.Is_Fire);
        }
    }
}
