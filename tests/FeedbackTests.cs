using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FeedbackTests : Stage
{
    [Fact]
    public void SoundAndHitFeedback()
    {
        // 4410 samples at 44100 Hz make each clip 0.1 s long.
        AudioClip shortClip = AudioClip.Create("short", 4410, 1, 44100, false), other = AudioClip.Create("other", 4410, 1, 44100, false);
        SoundtrackMixer soundtrack = Add<SoundtrackMixer>("Music");
        AudioSource music = soundtrack.gameObject.AddComponent<AudioSource>();
        soundtrack.mix = new[] { shortClip };
        Host.Frame();
        Assert.Same(shortClip, music.clip);
        // The clip lasts 0.1 s; a new one starts whenever none plays.
        Host.Run(0.5f);
        // Half a second spans five clip lengths, so music still playing means new clips were
        // started.
        Assert.True(music.isPlaying);

        // The clip of the hitting layer, then silence for delay.
        PlayAudioCollisionLayer hit = Add<PlayAudioCollisionLayer>("Ship");
        AudioSource hitSound = hit.gameObject.AddComponent<AudioSource>();
        hit.layerName = new[] { "Enemy", "BallLoose" };
        hit.layerClips = new[] { shortClip, other };
        hit.delay = 0.5f;
        GameObject meteor = new GameObject("Meteor") { layer = LayerMask.NameToLayer("Enemy") };
        GameObject ball = new GameObject("Ball") { layer = LayerMask.NameToLayer("BallLoose") };
        // Timeline: the ball at 0 s plays other; the meteor at 0.3 s falls inside the 0.5 s delay
        // and changes nothing; the meteor at 0.6 s plays shortClip.
        Host.Collide(hit.gameObject, ball);
        Assert.Same(other, hitSound.clip);
        Host.Run(0.3f);
        Host.Collide(hit.gameObject, meteor);
        Assert.Same(other, hitSound.clip);
        Host.Run(0.3f);
        Host.Collide(hit.gameObject, meteor);
        Assert.Same(shortClip, hitSound.clip);

        PlayAnimationOnCollision shield = Add<PlayAnimationOnCollision>("Shield");
        shield.targetAnimator = shield.gameObject.AddComponent<Animator>();
        Host.Collide(shield.gameObject, meteor);
        Assert.Equal(("Shield", 0f), (shield.targetAnimator.state, shield.targetAnimator.normalizedTime));
    }

    [Fact]
    public void SpritesAndScreenFit()
    {
        // 100 by 100 pixels at 100 pixels per unit make each sprite one unit square.
        Sprite[] sprites = Enumerable.Range(0, 3).Select(_ => Sprite.Create(new Texture2D(), new Rect(0, 0, 100, 100), Vector2.zero, 100)).ToArray();
        // Each pick adds a fresh object, yet weights carry over between objects, which is why the
        // static ResetWeight is needed to restore them.
        Sprite Pick()
        {
            SelectRandomTextureWeighted select = Add<SpriteRenderer>().gameObject.AddComponent<SelectRandomTextureWeighted>();
            select.spriteList = sprites;
            Host.Frame();
            return select.GetComponent<SpriteRenderer>().sprite;
        }
        // With decrementFactor 0 a picked sprite loses all its weight: three picks give all three.
        Assert.Equal(3, Enumerable.Range(0, 3).Select(_ => Pick()).Distinct().Count());
        // With the weights gone the fallback picks, and can give the last sprite.
        Assert.Contains(sprites[2], Enumerable.Range(0, 60).Select(_ => Pick()));
        SelectRandomTextureWeighted.ResetWeight();
        Assert.Equal(3, Enumerable.Range(0, 3).Select(_ => Pick()).Distinct().Count());

        SpriteRenderer[] plain = Enumerable.Range(0, 20).Select(_ => Add<SpriteRenderer>()).ToArray();
        foreach (SpriteRenderer renderer in plain) {
            renderer.gameObject.AddComponent<SelectRandomTexture>().spriteList = sprites;
        }
        PicCycler cycler = Add<PicCycler>();
        Image image = cycler.gameObject.AddComponent<Image>();
        cycler.imgs = new Texture[] { new Texture2D(), new Texture2D(), new Texture2D() };

        // The background stretches to the camera's view, and the camera fits its width with a margin.
        Add<Camera>("Main Camera");
        SpriteRenderer background = Add<SpriteRenderer>("Background");
        background.sprite = sprites[0];
        background.gameObject.AddComponent<ResizeToFitCamera>();
        ResizeCameraToFitScreen fit = Add<ResizeCameraToFitScreen>();
        fit.target = background.transform;
        fit.margin = 0.1f;
        Host.Frame();
        // Objects made in the same second still pick apart, each from the list.
        Assert.All(plain, renderer => Assert.Contains(renderer.sprite, sprites));
        Assert.True(plain.Select(renderer => renderer.sprite).Distinct().Count() > 1);
        // A one-unit sprite scaled to 5.625 by 10 means the camera's view measured 5.625 units
        // wide and 10 high.
        Assert.Equal((5.625f, 10f), (background.transform.localScale.x, background.transform.localScale.y));
        Assert.Equal(FilterMode.Point, sprites[0].texture.filterMode);
        // The camera's size, set with its margin, is checked to four decimal places.
        Assert.Equal(6, Camera.main.orthographicSize, 4);

        Assert.Same(cycler.imgs[0], image.canvasRenderer.texture);
        // The cycler starts on the first texture, so three NextPic calls give 1, 2, then wrap to
        // 0.
        int[] shown = Enumerable.Range(0, 3).Select(_ => {
            cycler.NextPic();
            return System.Array.IndexOf(cycler.imgs, image.canvasRenderer.texture);
        }).ToArray();
        Assert.Equal(new[] { 1, 2, 0 }, shown);
    }

    [Fact]
    public void OfflineText()
    {
        Text text = Add<Text>();
        text.text = "Play online";
        ChangeTextIfNoNet change = text.gameObject.AddComponent<ChangeTextIfNoNet>();
        change.to = "Offline";
        // Sets the reachability, runs one frame, and reads what the text shows.
        string Shown(NetworkReachability net)
        {
            Application.internetReachability = net;
            Host.Frame();
            return text.text;
        }
        Assert.Equal("Play online", Shown(NetworkReachability.ReachableViaLocalAreaNetwork));
        Assert.Equal("Offline", Shown(NetworkReachability.NotReachable));
        Assert.Equal("Play online", Shown(NetworkReachability.ReachableViaLocalAreaNetwork));
        // Without relapse, coming back online restores the original text; once relapse is set, it
        // is shown instead.
        change.relapse = "Back online";
        Assert.Equal("Offline", Shown(NetworkReachability.NotReachable));
        Assert.Equal("Back online", Shown(NetworkReachability.ReachableViaLocalAreaNetwork));
    }
}
