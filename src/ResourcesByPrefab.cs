/*
 * Loads UI prefabs from a Resources path and takes the sprite or texture from each one's Image
 * component, either for one prefab or for a whole folder. Every prefab must carry an Image, or the
 * lookup throws.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResourcesByPrefab : MonoBehaviour {
    public static Sprite[] LoadAllSpritesByPrefab(string path)
    {
        // The result keeps whatever order Resources.LoadAll returns, index for index.
        GameObject[] resources = Resources.LoadAll<GameObject>(path);
        if (resources != null)
        {
            int resCount = resources.Length;
            if (resCount > 0) //重新排序
            {
                Sprite[] retSprites = new Sprite[resCount];
                for (int i = 0; i < resCount; i++)
                {
                    retSprites[i] = resources[i].GetComponent<Image>().sprite;
                }
                return retSprites;
            }
        }
        // An empty folder also ends here and returns null instead of an empty array, so callers
        // must check for null.
        Debug.LogError("resource is null!!!");
        return null;
    }
    public static Sprite LoadSpriteByPrefab(string path)
    {
        GameObject resource = Resources.Load<GameObject>(path);
        if (resource != null)
        {
            return resource.GetComponent<Image>().sprite;
        }
        Debug.LogError("resource is null!!!");
        return null;
    }
    public static Texture[] LoadAllTextureByPrefab(string path)
    {
        GameObject[] resources = Resources.LoadAll<GameObject>(path);
        if (resources != null)
        {
            int resCount = resources.Length;
            if (resCount > 0) //重新排序
            {
                Texture[] retTextures = new Texture[resCount];
                for (int i = 0; i < resCount; i++)
                {
                    // mainTexture gives the texture the Image renders with, not a cut-out of just
                    // the sprite's area.
                    retTextures[i] = resources[i].GetComponent<Image>().mainTexture;
                }
                return retTextures;
            }
        }
        Debug.LogError("resource is null!!!");
        return null;
    }
    public static Texture LoadTextureByPrefab(string path)
    {
        // A single load follows the same rule: a missing prefab logs an error and returns null.
        GameObject resource = Resources.Load<GameObject>(path);
        if (resource != null)
        {
            return resource.GetComponent<Image>().mainTexture;
        }
        Debug.LogError("resource is null!!!");
        return null;
    }
}
