using System;
using log4net;
using UnityEngine;
using Calnorex.Commons.Managers.Sounds;
using Calnorex.Commons.Models.Sounds.Definitions;
using Calnorex.Commons.Services;
using Calnorex.Commons.Unity;

namespace Calnorex.Commons.Utils.View {
    public class SoundUtils {
        /// <summary>
        /// Cria um objeto vazio, com um componente de Som, que deve ser recebido como parâmetro para ltoca para a função LoadSound().
        /// Ele foi criado para que eu possa reutilizá-lo e tocar o mesmo som várias vezes em vez de recriá-lo a cada execução, o que disparava Garbage Collection à toa.
        /// </summary>        
        public static GameObject CreateSoundComponentContainer(string containerName, SoundHandler onCompleteHandler) {
            // The container survives scene loads so it can be reused for repeated plays of the
            // same sound.
            GameObject soundObject = new GameObject();
			UnityEngine.Object.DontDestroyOnLoad(soundObject);
            soundObject.name = containerName;

            Sound soundComponent = (Sound)soundObject.AddComponent(typeof(Sound));
            soundComponent.OnComplete += onCompleteHandler;

            AudioSource audio = (AudioSource)soundObject.AddComponent(typeof(AudioSource));
            // The source stays silent until the Sound component plays it.
            audio.playOnAwake = false;
            
            // Parented under the listener's transform, so the source moves with it.
            soundObject.transform.parent = DefaultListener.listener;

            return soundObject;
        }

        /// <summary>
        /// Dependendo do soundDefinition passado por parâmetro, pode carregar o som via Asset Bundle ou diretamente goma Resources.Load
        /// O AudioClip será armazenado no AudioSource do componentContainer
        /// </summary>        
        public static Sound LoadSound(GameObject componentContainer, SoundDefinition soundDefinition) {
            return LoadSound(componentContainer, soundDefinition, false);
        }

        /// <summary>
        /// The extension is appended to AssetPath, so "Sfx/click" loads "Sfx/click.wav". Definition
        /// is assigned even when loading fails.
        /// </summary>
        public static Sound LoadSound(GameObject componentContainer, SoundDefinition soundDefinition, bool startMuted, string extension = ".wav") {            
            Sound component = (Sound)componentContainer.GetComponent(typeof(Sound));
            component.Definition = soundDefinition;
            
            AudioSource audioSource = (AudioSource)componentContainer.GetComponent(typeof(AudioSource));
            
            audioSource.clip = AssetsManager.Load2<AudioClip>(soundDefinition.AssetPath + extension);
            
            //Se der erro ao carregar o clip!
            if (audioSource.clip == null) {
                ILog logger = LogManager.GetLogger("SoundUtils");
                logger.ErrorFormat("Can't load audio with path [{0}] for soundDefinition with Name [{1}]", soundDefinition.AssetPath, soundDefinition.Name);
                Debug.LogErrorFormat("Can't load audio with path [{0}] for soundDefinition with Name [{1}]", soundDefinition.AssetPath, soundDefinition.Name);                
                return null;
            } else {
                if (startMuted) {
                    component.MuteSound();
                } else {
                    component.UnmuteSound();
                }

            	component.SetVolume(soundDefinition.Volume);

                return component;                
            }
        }
    }
}
