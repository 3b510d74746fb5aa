/*
 * Instantiates the prefab at path, sets the first UISprite that GetComponentInChildren finds to
 * the given sprite, and stores the new object and its transform in the gameObject and transform
 * parameters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.View;

namespace Calnorex.Game.Tasks.Display
{
    public class CreateGameObjectAndUISpriteSubTask : AbstractSubTask
    {
        public CreateGameObjectAndUISpriteSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters)
        {

        }


        public override bool AtOnce()
        {
            return true;
        }

        public override IEnumerator Update()
        {
            var path = GetParameterValue<string>("path");
            var atlasName = GetParameterValue<string>("atlasName");
            var spriteName = GetParameterValue<string>("spriteName");

            var gameObject = GameObject.Instantiate(AssetsManager.LoadPrefab<GameObject>(path)) as GameObject;
            UISprite sprite = gameObject.GetComponentInChildren<UISprite>();

            // An empty atlasName keeps the atlas the prefab already uses.
            if ( !string.IsNullOrEmpty(atlasName) )
            {
                sprite.atlas = NGUIUtils.FindAtlas(atlasName);
            }

            sprite.spriteName = spriteName;
            // MakePixelPerfect sizes the sprite from the sprite set just before, so it must run
            // after spriteName is assigned.
            sprite.MakePixelPerfect();

            SetParameterValue("gameObject", gameObject);
            SetParameterValue("transform", gameObject.transform);
            yield return null;
        }
    }
}
