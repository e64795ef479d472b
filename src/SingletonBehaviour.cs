/*
 * Base for components that expose one shared Instance; a second copy's Awake destroys that
 * component and throws.
 */
using UnityEngine;
using System;

public class SingletonBehaviour<T> : MonoBehaviour where T : SingletonBehaviour<T> {
		public static T Instance { get; protected set; }
		private void Awake(){
			if (Instance != null && Instance != this){
				Destroy (this);
				throw new Exception ("An instance of this singleton already exists.");
			} else {
				Instance = (T)this;
			}
		}
}
