using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the Player on a scene with fresh saved preferences and types its commands.
public abstract class PlayerTest
{
	protected readonly StringWriter output = new StringWriter();

	protected void Start(string scene, string facebookUser = null, int width = 1024, int height = 768)
	{
		string prefs = Path.Combine(Path.GetTempPath(), "playerprefs-test.json");
		File.Delete(prefs);
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
		Environment.SetEnvironmentVariable("FACEBOOK_USER", facebookUser);
		Host.Output = output;
		Host.errors = 0;
		Game.Setup(width, height, scene);
	}

	protected void Load(string scene)
	{
		Host.Load(scene);
		Run("wait 0.1");
	}

	protected void Run(params string[] commands)
	{
		foreach (string command in commands) Game.Command(command);
		Assert.Equal(0, Host.errors);
	}

	// What `show` prints: the scene and the active objects with their texts.
	protected string Shown()
	{
		output.GetStringBuilder().Clear();
		Run("show");
		return output.ToString();
	}

	protected static GameObject Object(string name)
	{
		return Game.find(name);
	}

	protected static T Field<T>(object target, string name)
	{
		return (T)target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(target);
	}
}
