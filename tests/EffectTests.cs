/*
 * Each case rebuilds the host scene, spawns enemies, barrels, impacts or gun shots by command, and
 * checks the engine lines that get printed.
 */
using UnityEngine;
using Xunit;

public class EffectTests : HostTest
{
	public EffectTests() => Start();

	[Fact]
	public void Barrel_explodes_kills_soldiers_in_reach_and_goes_after_four_seconds()
	{
		Do("enemy 0 0 5");
		Do("enemy 0 0 20");
		var blast = Do("barrel 0 0 0");
		Assert.Contains("Instantiate explosion(Clone) at 0,0,0", blast);
		Assert.Contains("SetActive barrel False", blast);
		// Only the soldier 5 units away is destroyed; the one at 20 stays and is still found by
		// its tag.
		Assert.Single(blast.Split('\n'), l => l == "Destroy enemy");
		Assert.NotNull(GameObject.FindGameObjectWithTag("enemy_soldier"));
		Assert.DoesNotContain("Destroy barrel", Do("wait 3.9"));
		// The barrel's first frame is frame 1, so four seconds fall due at frame 41: the 3.9 s
		// wait runs frames 2 to 40, and the next 0.1 s runs frame 41.
		Assert.Contains("Destroy barrel", Do("wait 0.1"));
	}

	[Fact]
	public void Barrel_leaves_alone_what_is_not_an_enemy_soldier()
	{
		var crate = new GameObject("crate");
		crate.AddComponent<Collider>();
		crate.AddComponent<enemy_controller>();
		Assert.DoesNotContain("Destroy crate", Do("barrel 0 0 1"));
	}

	[Fact]
	public void Bullet_impact_is_gone_after_three_tenths_of_a_second()
	{
		Do("impact");
		Assert.DoesNotContain("Destroy impact", Do("wait 0.2"));
		Assert.Contains("Destroy impact", Do("wait 0.2"));
	}

	[Fact]
	public void Gun_shot_flashes_for_two_tenths_and_emits_once_a_call()
	{
		Assert.StartsWith("Light gun_flash on\nEmit gun_particles\n", Do("shot"));
		Assert.DoesNotContain("Light", Do("wait 0.1"));
		Assert.Contains("Light gun_flash off", Do("wait 0.1"));
		Do("shot");
		Assert.StartsWith("Light gun_flash off\nEmit gun_particles\n", Do("shot"));
	}
}
