/*
 * Tests two GUI pieces on their own. The XML position reader turns an element path into a
 * rectangle and throws XmlException for a path it cannot find, and a button clicks only when
 * pressed and released on it.
 */
using GUI3DManager;
using UnityEngine;
using Xunit;

public class WidgetTests : PlayerTest
{
	[Fact]
	public void The_position_reader_gives_the_rectangle_of_a_path_and_refuses_a_missing_one()
	{
		XmlPositionReader reader = new XmlPositionReader(new TextAsset("<ObjectsList><Object2 x=\"437.5\" y=\"590\" width=\"150\" height=\"60\" /></ObjectsList>"));
		Rect r = reader.get_position("ObjectsList/Object2");
		Assert.Equal(new[] { 437.5f, 590f, 150f, 60f }, new[] { r.x, r.y, r.width, r.height });
		Assert.Throws<System.Xml.XmlException>(() => reader.get_position("ObjectsList/Object3"));
	}

	[Fact]
	public void A_button_on_a_small_screen_clicks_only_when_pressed_and_released_on_it()
	{
		Start("Login", null, 800, 600);
		// SKIP is placed at 313,400 398x85 of 1024x768: 400,254 from the bottom left of 800x600.
		Vector3 skip = GUI3DSettings.GetInstance().GUICamera.WorldToScreenPoint(Object("SKIP").transform.position);
		Assert.Equal(400f, skip.x, 1);
		Assert.Equal(254.3f, skip.y, 1);
		Vector3 login = GUI3DSettings.GetInstance().GUICamera.WorldToScreenPoint(Object("LOGIN").transform.position);
		Host.Press(login);
		Host.Frame();
		// A press on LOGIN and a release on SKIP click neither button, so the scene stays Login.
		Host.Release(skip);
		Run("wait 0.1");
		Assert.Equal("Login", Application.loadedLevelName);
		Run("click SKIP");
		Assert.Equal("Loading", Application.loadedLevelName);
	}
}
