using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WebImageLoader : MonoBehaviour {
    public void Load(string url)
    {
        StartCoroutine( DoLoad( url ) );
    }

    /// <summary>
    /// Waits for the download, then replaces the Image's sprite; if the download fails or no texture
    /// comes back, the current sprite stays. The request is disposed once it has been read.
    /// </summary>
    IEnumerator DoLoad(string url)
    {
        WWW req = new WWW( url );
        yield return req;
        Texture2D tex = req.texture;
        if ( string.IsNullOrEmpty( req.error ) && tex != null )
        {
            // The pivot is in the center and the sprite covers the whole texture.
            GetComponent<Image>().sprite = Sprite.Create( tex, new Rect( 0, 0, tex.width, tex.height ), new Vector2( 0.5f, 0.5f ) );
        }
        req.Dispose();
    }
}
