// A stand-in for the Unity engine: sound, animation, meshes, materials and text, holding their state only (no output).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		bool playing, paused;
		float startedAt, playedBefore;

		// A paused source resumes where it was paused; any other starts its clip over.
		public void Play()
		{
			if (!paused) playedBefore = 0;
			paused = false;
			playing = true;
			startedAt = Time.time;
		}

		public void Pause()
		{
			if (!isPlaying) return;
			playedBefore += Time.time - startedAt;
			playing = false;
			paused = true;
		}

		public void Stop() { playing = false; paused = false; playedBefore = 0; }

		// A source that doesn't loop ends by itself once its clip's length has passed.
		public bool isPlaying
		{
			get { return playing && (loop || (clip != null && playedBefore + Time.time - startedAt < clip.length)); }
		}
	}

	public class Animation : Behaviour
	{
		public string playing;
		public bool Play(string animation) { playing = animation; return true; }
		public void Rewind() { }
		public void Stop() { playing = null; }
	}

	public class Material : Object
	{
		public Color color;
		public void CopyPropertiesFromMaterial(Material mat) { color = mat.color; }
	}

	public class Renderer : Component
	{
		Material mMaterial;
		public Material material { get { return mMaterial ?? (mMaterial = new Material()); } }

		internal override void CopyFieldsFrom(Component original, Dictionary<Object, Object> map)
		{
			base.CopyFieldsFrom(original, map);
			mMaterial = new Material { color = ((Renderer)original).material.color };
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[4];
		public Vector2[] uv { get; set; }
	}

	public class MeshFilter : Component
	{
		Mesh mMesh;
		public Mesh mesh { get { return mMesh ?? (mMesh = new Mesh()); } }

		internal override void CopyFieldsFrom(Component original, Dictionary<Object, Object> map)
		{
			base.CopyFieldsFrom(original, map);
			Mesh source = ((MeshFilter)original).mesh;
			mMesh = new Mesh { vertices = (Vector3[])source.vertices.Clone(), uv = source.uv };
		}
	}

	public class TextMesh : Component
	{
		public string text { get; set; }
	}
}
