/*
 * Returns an image for a URL from a disk cache, downloading it on a miss. GetTextureStream first
 * tries a file in persistentDataPath named after the URL. Only a missing file triggers the
 * download, which is written back as PNG before being returned; other errors pass through. The
 * sprite method wraps the resulting texture in a full-size sprite.
 */
using UnityEngine;
using System;
using System.IO;
using UniRx;
public class ImageDownloader
{
    public IObservable<Sprite> LoadSpriteFromCacheOrDownload(string url)
    {
        return GetTextureStream(url)
        .SelectMany((texture) =>
        {
            return LoadTextureAsSprite(texture);
        }, (texture, sprite) => sprite);
    }

    /// <summary>
    /// The texture from the disk cache, else downloaded and cached; onProgress hears 1 when it is
    /// there.
    /// </summary>
    public IObservable<Texture2D> LoadTextureFromCacheOrDownload(string url, Action<float> onProgress = null)
    {
        return GetTextureStream(url).Do(_ =>
        {
            if (onProgress != null) onProgress(1f);
        });
    }

    IObservable<Texture2D> GetTextureStream(string url)
    {
        return LoadTextureFromDisk(url)
        .Catch((FileNotFoundException ex) =>
        {
            return DownloadTexture(url)
            .SelectMany((download) =>
            {
                return SaveTextureToDisk(url, download);
            },
            (download, save) => save);
        });
    }

    IObservable<Sprite> LoadTextureAsSprite(Texture2D texture)
    {
        // The rect covers the whole texture, and the pivot Vector2.zero puts the sprite's origin
        // at its bottom-left corner.
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
        return Observable.Return(sprite);
    }

    IObservable<Texture2D> LoadTextureFromDisk(string url)
    {
        // The cache name is the URL with each '/', ':' and '?' turned into '-', so "a/b:c?d"
        // becomes "a-b-c-d"; URLs that differ only in those characters share one file.
        string fileName = url.Replace('/', '-').Replace(':', '-').Replace('?', '-');
        string path = Application.persistentDataPath + '/' + fileName;

        try
        {
            byte[] fileData = File.ReadAllBytes(path);
            // LoadImage resizes this 1x1 placeholder to the stored image's size.
            Texture2D texture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
            texture.LoadImage(fileData);

            Debug.Log("Texture found in disk, returning texture");
            return Observable.Return(texture);
        }
        catch (FileNotFoundException ex)
        {
            Debug.LogError("Texture Not Found");

            return Observable.Throw<Texture2D>(ex);
        }
    }

    IObservable<Texture2D> DownloadTexture(string url)
    {
        return Observable.Create<Texture2D>((obs) =>
        {
            Debug.Log("Downloading Texture");

            ObservableWWW.GetWWW(url)
            .Subscribe((res) =>
            {
                Debug.Log("Download Completed");
                obs.OnNext(res.texture);
                obs.OnCompleted();
            },
            (ex) =>
            {
                obs.OnError(ex);
            });

            return Disposable.Empty;
        });
    }

    IObservable<Texture2D> SaveTextureToDisk(string url, Texture2D texture)
    {
        Debug.Log("Saving texture to disk");

        string fileName = url.Replace('/', '-').Replace(':', '-').Replace('?', '-');
        // The cache always holds PNG bytes, whatever format the download came in, and the same
        // texture object is returned.
        byte[] pngData = texture.EncodeToPNG();
        string path = Application.persistentDataPath + '/' + fileName;
        File.WriteAllBytes(path, pngData);


        Debug.Log("Success saving texture to disk");
        return Observable.Return(texture);
    }
}
