// Stand-in for the Unity engine's AudioSource and AudioClip (UnityEngine): no sound, only the playing state.
namespace UnityEngine {
	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		bool playing;

		public bool isPlaying {
			get { return playing && clip != null; }
		}

		public void Play() {
			playing = true;
		}

		public void Stop() {
			playing = false;
		}
	}
}
