/*
 * Loads the skins XML resource at Path, deserializes it and registers one ButtonSkin per button
 * entry with the shared skin manager. It yields between steps so that loading spreads over several
 * iterations. Each ButtonSkin loads its prefab as it is constructed.
 */
namespace Calnorex.Commons.Skins.Parsers
{
    using System.Collections;
    using Calnorex.Commons.Injection;
    using Calnorex.Commons.Skins.Dtos;
    using Calnorex.Commons.Utils.Xml;

    public class UISkinsParser : BaseXmlParser<SkinsDto>
    {
        public UISkinsParser(string path)
        {
            Path = path;
        }

        public string Path { get; protected set; }

        public IEnumerator Parse()
        {
            LoadFromResources(Path, ".xml");
            yield return null; 

            var skinsDto = Deserialize();
            yield return null; 

            var skinManager = Context.Instance.GetObject<SkinManager>("skinManager"); 
            foreach(var skin in skinsDto.buttons)
            {
                skinManager.Add(new ButtonSkin(skin.Id, skin.Type, skin.Parent, skin.Skin, skin.TapSound));
                yield return null;
            }
        }
    }
}
