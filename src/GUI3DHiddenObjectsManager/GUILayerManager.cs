/*
 * Converts rectangles: design-space layout to screen pixels, and atlas pixel regions to texture UV
 * fractions.
 */
using UnityEngine;

namespace GUI3DHiddenObjectsManager
{
	public static class GUILayerManager {
		
		public static float layer;
		
		public static Rect resolution(Rect Actual_rect)
		{
			Rect reso_rect = new Rect();
			// For example, design 1024x768 on a 2048x1536 screen scales by 2, so (100,50,200,100)
			// becomes (200,100,400,200).
			float scalex = Screen.width / GUI3DSettings.GetInstance().DESIGN_WIDTH;
			float scaley = Screen.height / GUI3DSettings.GetInstance().DESIGN_HEIGHT;
			reso_rect.width = Actual_rect.width*scalex;
			reso_rect.height = Actual_rect.height*scaley;
			reso_rect.x = Actual_rect.x*scalex;
			reso_rect.y = Actual_rect.y*scaley;
			return reso_rect;
		}
		
		public static Rect UV_mapping(Texture texture, Rect Actual_rect)
		{
			Rect UV_mapping  = new Rect();
			// For example, region (256,128,512,256) in a 1024x512 texture gives
			// (0.25,0.25,0.5,0.5).
			UV_mapping.x =Actual_rect.x/texture.width;
			UV_mapping.y = Actual_rect.y/texture.height;
			UV_mapping.width = Actual_rect.width/texture.width;
			UV_mapping.height = Actual_rect.height/texture.height;
			
			return UV_mapping;
		}
		
	}
}
