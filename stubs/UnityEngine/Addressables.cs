// Stand-in for Unity's Addressables: text assets are read from the data folder (data/<key>.*),
// sprites are blank placeholders named after their key, and InstantiateAsync builds the prefab
// that the host registered for the key. Every load completes on a later frame; a missing file
// completes with a null result, as a failed load does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
	public struct AsyncOperationHandle<T>
	{
		internal Operation m_op;

		internal class Operation
		{
			public T result;
			public bool done;
			public readonly List<Action<AsyncOperationHandle<T>>> callbacks = new List<Action<AsyncOperationHandle<T>>>();
		}

		public T Result { get { return m_op.result; } }
		public bool IsDone { get { return m_op.done; } }

		public event Action<AsyncOperationHandle<T>> Completed
		{
			add
			{
				if (m_op.done)
				{
					value(this);
				}
				else
				{
					m_op.callbacks.Add(value);
				}
			}
			remove { m_op.callbacks.Remove(value); }
		}

		internal static AsyncOperationHandle<T> Start(Func<T> load)
		{
			var handle = new AsyncOperationHandle<T> { m_op = new Operation() };
			EngineLoop.RunNextFrame(() =>
			{
				handle.m_op.result = load();
				handle.m_op.done = true;
				foreach (var callback in handle.m_op.callbacks.ToArray())
				{
					callback(handle);
				}
			});
			return handle;
		}
	}
}

namespace UnityEngine.AddressableAssets
{
	public static class Addressables
	{
		/// <summary>The folder that text assets are read from.</summary>
		public static string DataPath = "data";

		/// <summary>Builds the prefab for a key (set by the host); null when there is none.</summary>
		public static Func<string, GameObject> PrefabBuilder = key => null;

		public static TextAsset LoadText(string key)
		{
			string file = Directory.Exists(DataPath) ? Directory.GetFiles(DataPath, key + ".*").OrderBy(f => f).FirstOrDefault() : null;
			return file == null ? null : new TextAsset(key, File.ReadAllBytes(file));
		}

		public static AsyncOperationHandle<T> LoadAssetAsync<T>(string key) where T : Object
		{
			return AsyncOperationHandle<T>.Start(() =>
			{
				if (typeof(T) == typeof(TextAsset))
				{
					return LoadText(key) as T;
				}
				return new Sprite(key) as T;
			});
		}

		public static AsyncOperationHandle<GameObject> InstantiateAsync(string key)
		{
			return AsyncOperationHandle<GameObject>.Start(() => PrefabBuilder(key));
		}

		public static void Release<T>(T obj)
		{
		}

		public static void ReleaseInstance(GameObject obj)
		{
			Object.Destroy(obj);
		}
	}
}
