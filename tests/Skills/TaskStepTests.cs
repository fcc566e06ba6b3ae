/*
 * One test spawns a pooled bullet carrying a multi-task skill and, after a single cast, checks
 * each step: a position sync, a timed camera shake, a preset camera shake, a pooled spawn at a
 * fixed point, and a surface minion. Private fields of the task prefabs are filled by reflection
 * before spawning, and a shake preset is registered so the preset step has one. The surface is
 * then followed through its shortened lifetime back into its pool.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using Framework.Character;
using Framework.Skill;
using Framework.Tasks;
using UnityEngine;
using Xunit;
using static Tests.Framework.ActorParts;

namespace Tests.Skills
{
    public class TaskStepTests : EngineTest
    {
        [Fact]
        public void BulletSkillStepsSyncShakeSpawnAndLeaveASurfaceOnItsOwnersSide()
        {
            // A bullet carrying a detached task skill: it marks where it is, shakes the camera twice,
            // drops a flare at (3, 0) and leaves a surface for 2 s on its owner's side (back in its
            // pool, the surface has its own 9 s again).
            var bullet = Prefab(@"{""name"":""Bullet"",""components"":[{""type"":""TelraNor.Bullet2D.Bullet2D""},
                {""type"":""Framework.Skill.MultiTaskSkill"",""fields"":{""_id"":7}},
                {""type"":""Framework.Util.SkillTaskBulletAdapter"",""fields"":{""_bullet"":{""ref"":""""},""_task"":{""ref"":""surface""}}}],""children"":[
                {""name"":""mark"",""position"":[0,2,0]},
                {""name"":""sync"",""components"":[{""type"":""Framework.Tasks.SyncPosition"",""fields"":{""_source"":{""ref"":""""},""_target"":{""ref"":""mark""}}}]},
                {""name"":""shake"",""components"":[{""type"":""Framework.Tasks.ShakeCamera"",""fields"":{""_duration"":0.3,""_strength"":{""x"":1,""y"":2}}}]},
                {""name"":""preset"",""components"":[{""type"":""Framework.Tasks.ShakeCameraPreset"",""fields"":{""_presetId"":0}}]},
                {""name"":""flare"",""components"":[{""type"":""Framework.Tasks.SpawnGameObjectAt"",""fields"":{""_position"":{""x"":3,""y"":0,""z"":0},""_poolingAmount"":1}}]},
                {""name"":""surface"",""components"":[{""type"":""Framework.Tasks.SpawnSurface"",""fields"":{""_customPivot"":{""ref"":""""},""_monsterPrefabs"":[{""Amount"":1}]}}]}]}");
            var flare = Prefab(@"{""name"":""Flare""}");
            // Writes the Flare prefab into the spawn step's private _prefab by reflection, on the
            // bullet prefab before it is spawned.
            typeof(SpawnGameObjectAt).GetField("_prefab", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(bullet.GetComponentInChildren<SpawnGameObjectAt>(), flare);
            var surfaceTask = bullet.GetComponentInChildren<SpawnSurface>();
            // GetValue returns the component's own array, so assigning element 0 makes the surface
            // step spawn the Ice actor: a 9 s lifetime, idle then death states, and a reset that
            // restores the 9 s.
            var surfaces = (Summon.MinionPrefab[])typeof(SpawnSurface).GetField("_monsterPrefabs", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(surfaceTask);
            surfaces[0].Prefab = WithSkeleton(Prefab(@"{""name"":""Ice"",""components"":[" + Body("Framework.Character.LifeTimeActor",
                @"{""_lifeTime"":9,""_defaultState"":{""_classRef"":""Framework.Character.StatusSurfaceIdleState""},""_endLifeTimeState"":{""_classRef"":""Framework.Character.ActorDeathState""}}", @"{""Key"":""hp"",""BaseValue"":1}",
                @",{""type"":""Framework.Util.ResetActorLifeTime"",""fields"":{""_lifeTimeActor"":{""ref"":""""},""_lifeTime"":9}}") + "]}"));
            var quake = ScriptableObject.CreateInstance<ShakePreset>();
            quake.name = "quake";
            // Registered so the preset step with id 0 has a preset to play; the log check for
            // "shake quake" depends on it.
            ProCamera2DShake.Instance.ShakePresets.Add(quake);

            var owner = Object.Instantiate(WithSkeleton(Prefab(@"{""name"":""Owner"",""components"":[" + Body("Framework.Character.Actor", @"{""_teamId"":2}", @"{""Key"":""hp"",""BaseValue"":10}") + "]}"))).GetComponent<Actor>();
            var shot = PoolFactory.Spawn(bullet, new Vector3(1, 1, 0));
            // The surface takes its team from this owner, which is why ice.TeamId is later
            // expected to be 2.
            shot.GetComponent<LanrarixGames.Bullet2D.Bullet2D>().Owner = owner;
            // One 0.25 s frame lets the spawned bullet start before its surface duration is
            // changed and it is cast.
            EngineLoop.Step(1, 0.25f);
            shot.GetComponentInChildren<SpawnSurface>().Duration = 2f;   // as an upgrader sets it
            shot.GetComponent<MultiTaskSkill>().Cast();

            Assert.Equal(shot.transform.position, shot.transform.Find("mark").position);
            Assert.Contains(Log, l => l.StartsWith("ProCamera2D: shake 0.3s"));
            Assert.Contains(Log, l => l.StartsWith("ProCamera2D: shake quake"));
            var flareAt = System.Array.Find(Object.FindObjectsOfType<Transform>(), t => t.name == "Flare" && t.gameObject.activeSelf);
            Assert.Equal(new Vector3(3, 0, 0), flareAt.position);
            var ice = Object.FindObjectOfType<LifeTimeActor>();
            // The custom pivot references the bullet itself, so the surface appears at the spawn
            // point (1, 1, 0), not at the mark or the flare.
            Assert.Equal(new Vector3(1, 1, 0), ice.CachedTransform.position);
            Assert.Equal(2, ice.TeamId);
            Assert.Equal(10, ice.gameObject.layer);
            Assert.True(ice.IsCurrentState(typeof(StatusSurfaceIdleState)));
            // Eight frames of 0.25 s reach the 2 s duration set on the spawned task, well short of
            // the 9 s lifetime, so the surface is in its death state. Five more frames (1.25 s)
            // later it is inactive with ResetActorLifeTime's 9 s restored.
            EngineLoop.Step(8, 0.25f);
            Assert.True(ice.IsCurrentState(typeof(ActorDeathState)));
            EngineLoop.Step(5, 0.25f);   // back in its pool with its own lifetime
            Assert.False(ice.gameObject.activeSelf);
            Assert.Equal(9f, ice.LifeTime);
        }
    }
}
