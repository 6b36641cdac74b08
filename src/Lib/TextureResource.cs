/*
 * Caches sprites loaded through Unity's Resources API in a static list shared by every caller, so
 * repeated requests for a path reuse the loaded objects. Each entry holds either one sprite (from
 * Load) or every sprite under a path (from LoadAtlas). Lookups scan the list linearly and match on
 * both the path and which slot is filled. The index overload of LoadAtlas builds a sprite name and
 * hands it to the name overload.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Lib
{
	public class TextureResource
	{
		//========================================================================================================
		#region Structure
		//========================================================================================================
		private struct stResource
		{
			/// <summary>
			/// Each entry fills one of data or dataAtlas and leaves the other null, so a path can
			/// be cached both as a single sprite and as an atlas.
			/// </summary>
			public string fileName;
			public Sprite data;
			public Sprite[] dataAtlas;
		}
		#endregion Structure

		//========================================================================================================
		#region Variable
		//========================================================================================================
		static private List<stResource> m_ResList = new List<stResource>();
		#endregion Variable

		//========================================================================================================
		#region Function
		//========================================================================================================
		//---- Load ----
		static public Sprite Load(string file_name)
		{
			for (int i = 0; i < m_ResList.Count; i++)
			{
				stResource v_resource = m_ResList [i];
				// Only single-sprite entries can hit here; an atlas cached under the same path is
				// skipped.
				if (v_resource.fileName == file_name && v_resource.data != null)
				{
					return v_resource.data;
				}
			}
			// On a miss the result is added to the cache and returned, even when Resources.Load
			// returned null.
			Sprite v_texture = Resources.Load<Sprite>(file_name);
			stResource v_ret_res;
			v_ret_res.fileName 	= file_name;
			v_ret_res.data		= v_texture;
			v_ret_res.dataAtlas	= null;
			m_ResList.Add(v_ret_res);
			return v_texture;
		}

		//---- LoadAtlas ----
		static public void LoadAtlas(string file_name)
		{
			// Preloads a whole atlas so later name lookups for this path are served from the
			// cache.
			Sprite[] v_texture = Resources.LoadAll<Sprite>(file_name);

			stResource v_ret_res;
			v_ret_res.fileName 	= file_name;
			v_ret_res.data		= null;
			v_ret_res.dataAtlas	= v_texture;
			m_ResList.Add(v_ret_res);
		}

		//---- LoadAtlas ----
		static public Sprite LoadAtlas(string file_name,int sprite_idx)
		{
			// Negative indices return null without loading. Otherwise the name is the path, an
			// underscore and the index: "icons" and 3 give "icons_3".
			if (sprite_idx < 0) return null;

			//---- Internal ----
			string v_sprite_name = file_name + '_' + sprite_idx.ToString ();

			Sprite v_texture = LoadAtlas (file_name,v_sprite_name);
			return v_texture;
		}

		//---- LoadAtlas ----
		static public Sprite LoadAtlas(string file_name,string sprite_name)
		{
			for (int i = 0; i < m_ResList.Count; i++)
			{
				stResource v_resource = m_ResList [i];
				if (v_resource.fileName == file_name && v_resource.dataAtlas != null)
				{
					// The first cached atlas for the path decides the result; Array.Find returns
					// null when no sprite has exactly that name, and the path is not reloaded.
					Sprite ret_sprite = System.Array.Find (
						   v_resource.dataAtlas, (Sprite sprite) => {
							return sprite.name.Equals(sprite_name);
						}
					);
					return ret_sprite;
				}
			}
			// On a miss the whole atlas is loaded and cached, so later lookups of other names
			// under this path hit the cache.
			Sprite[] v_atlas_texture = Resources.LoadAll<Sprite>(file_name);

			// Search Sprite
			Sprite ret = System.Array.Find (
							v_atlas_texture, (Sprite sprite) => {
								return sprite.name.Equals(sprite_name);
							}
						);

			stResource v_ret_res;
			v_ret_res.fileName 	= file_name;
			v_ret_res.data		= null;
			v_ret_res.dataAtlas	= v_atlas_texture;
			m_ResList.Add(v_ret_res);
			return ret;
		}

		//---- Unload ----
		static public void Unload(string file_name)
		{
			for (int i = 0; i < m_ResList.Count; i++)
			{
				stResource v_resource = m_ResList [i];
				if (file_name == v_resource.fileName)
				{
					// Only the first entry with this path is removed; a path cached both as a
					// sprite and as an atlas needs two calls.
					m_ResList.Remove(v_resource);
					break;
				}
			}
		}

		//---- Clear ----
		static public void Clear()
		{
			// Only the list is emptied; no Resources unload call is made here.
			m_ResList.Clear();
		}
		#endregion Function
	}
}
