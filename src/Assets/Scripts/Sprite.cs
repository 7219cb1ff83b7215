/*
 * Animates a sprite-sheet quad by rewriting its mesh UVs. Awake builds the quad unless useMesh is
 * set, shows defaultFrame unless a frame was already set, and starts defaultAnimation when it is 0
 * or more. With autoAnimate, each FixedUpdate calls Animate, which counts ticks, advances frame,
 * spawns objects, applies the end-of-animation rule and passes the sheet cell to SetGfxFrame.
 * SetAnim and SetAnimFind switch animations. Animate, SetAnim, SetAnimFind and Stop copy some of
 * the anim, frame, subFrame and stopped state onto the optional sendAnimation sprite.
 */
using System;
using UnityEngine;

public class Sprite : MonoBehaviour {
    /// <summary>
    /// Tells Animate what to do after the last frame: hold the last frame, jump to frame afterX,
    /// switch to animation afterX, or destroy the GameObject.
    /// </summary>
    public enum Afters {
        stop,
        gotoframeX,
        gotoanimX,
        destroy
    }
    [Serializable]
    private class AnimationObj {
        public string name;
        public int interval;
        public bool flipX;
        public bool flipY;
        public int activeStart = -1;
        public int activeEnd = -1;
        public int[] frames;
        public int custom1;
        public int custom2;
        public Afters after;
        public int afterX;
        public GameObject spawn;
        public int spawnFrame;
    }
    public bool useMesh;
    public int frameSizeX;
    public int frameSizeY;
    public int sourceX;        //position of first frame in the spritesheet
    public int sourceY;
    public int sourceW;     //width and height of part of the spritesheet to use
    public int sourceH;
    public int textureSize;    //size of spritesheet square

    public int defaultFrame;
    public bool defaultFlipX;
    public bool defaultFlipY;
    /// <summary>
    /// At -1, Awake starts no animation.
    /// </summary>
    public int defaultAnimation = -1;
    public bool autoAnimate;
    public bool stopped;

    /// <summary>
    /// This sprite's state is copied onto that sprite; it draws only through its own calls.
    /// </summary>
    public Sprite sendAnimation;

    /// <summary>
    /// Makes the quad span x from 0 to frameSizeX instead of being centred on the origin.
    /// </summary>
    public bool generateLeftPivot;
    public bool globalFlipX;

    [SerializeField] private AnimationObj[] animations;
    private float pixelSizeUV;
    private float pixelX;      //the uv position of the top left corner
    private float pixelY;
    private float pixelW;      //the uv width and height of a single frame
    private float pixelH;
    private int framesPerRow;
    private int frameX;
    private int frameY;
    private bool markedForDestroy;
    private bool temp;
    private bool tempFlipX;
    /// <summary>
    /// Set by SetGfxFrame so that Awake keeps a frame that was already set.
    /// </summary>
    private bool gfxSet;

    public int anim {
        get; set;
    }

    public int subFrame {
        get; set;
    }

    public int frame {
        get; set;
    }

    void Awake () {
        // The mesh has to exist before SetGfxFrame writes its UVs, so this step comes first.
        if (!useMesh) {
            GetComponent<MeshFilter>().mesh = Plane();
        }
        if (!gfxSet) {
            SetGfxFrame(defaultFrame, defaultFlipX, defaultFlipY, true);
        }
        if (defaultAnimation > -1) {
            SetAnim(defaultAnimation, true);
        }
    }

    void FixedUpdate () {
        if (autoAnimate) {
            Animate();
        }
    }

    Mesh Plane () {
        // The halves use integer division, so frameSizeX 16 gives x from -8 to 8. The UVs cover
        // only frame 0 at sourceX and sourceY.
        var m = new Mesh();
        var v = new Vector3[] {
            new Vector3(-frameSizeX/2, -frameSizeY/2, 0),
            new Vector3(frameSizeX/2, -frameSizeY/2, 0),
            new Vector3(-frameSizeX/2, frameSizeY/2, 0),
            new Vector3(frameSizeX/2, frameSizeY/2, 0)
        };
        if (generateLeftPivot) {
            v = new Vector3[] {
                new Vector3(0, -frameSizeY/2, 0),
                new Vector3(frameSizeX, -frameSizeY/2, 0),
                new Vector3(0, frameSizeY/2, 0),
                new Vector3(frameSizeX, frameSizeY/2, 0)
            };
        }

        pixelSizeUV = 1f/textureSize;
        framesPerRow = textureSize / frameSizeX;
        frameX = 0 % framesPerRow;
        frameY = 0 / framesPerRow;

        pixelX = pixelSizeUV * (sourceX + frameX * frameSizeX);
        pixelY = pixelSizeUV * (sourceY + frameY * frameSizeY);
        pixelW = pixelSizeUV * frameSizeX;
        pixelH = pixelSizeUV * frameSizeY;

        // V is flipped because pixelY counts down from the top. E.g. textureSize 256, sourceY 32
        // and frameSizeY 16 give pixelY 0.125, pixelH 0.0625 and v from 0.8125 to 0.875.
        var u = new Vector2[] {
            new Vector2(pixelX, 1-pixelY-pixelH),
            new Vector2(pixelX+pixelW, 1-pixelY-pixelH),
            new Vector2(pixelX, 1-pixelY),
            new Vector2(pixelX+pixelW, 1-pixelY)
        };

        // The two triangles split the quad along the diagonal from vertex 0 to vertex 3.
        var t = new int[] {
            3, 1, 0,
            0, 2, 3 
        };

        m.vertices = v;
        m.uv = u;
        m.triangles = t;
        
        return m;
    }

    //channge the uv's depending on the current frame to show a different frame
    public void SetGfxFrame (int frame, bool flipX, bool flipY, bool resetSubFrame) {
        // Cells are counted row by row inside the sourceW-wide region. E.g. sourceW 128 and
        // frameSizeX 32 give 4 per row, so frame 6 is frameX 2 and frameY 1, and pixelX is
        // (sourceX+64)/textureSize.
        gfxSet = true;

        pixelSizeUV = 1f/textureSize;
        framesPerRow = sourceW / frameSizeX;
        frameX = frame % framesPerRow;
        frameY = frame / framesPerRow;
        
        pixelX = pixelSizeUV * (sourceX + frameX * frameSizeX);
        pixelY = pixelSizeUV * (sourceY + frameY * frameSizeY);
        pixelW = pixelSizeUV * frameSizeX;
        pixelH = pixelSizeUV * frameSizeY;
        tempFlipX = flipX;
        // globalFlipX inverts whatever horizontal flip was asked for.
        if (globalFlipX) {
            tempFlipX = !flipX;
        }

        // To flip, it moves the start to the far edge and negates the width so the UVs run
        // backwards, e.g. pixelX 0.25 with width 0.125 becomes 0.375 with width -0.125. The
        // vertical branch below does the same with pixelY and pixelH.
        if (tempFlipX && !flipY) {
            pixelX = pixelX + pixelW;
            pixelW = pixelW * -1;
        }
        if (flipY && !tempFlipX) {
            pixelY = pixelY + pixelH;
            pixelH = pixelH * -1;
        }
        if (flipY && tempFlipX) {
        }

        var u = new Vector2[] {
            new Vector2(pixelX, 1-pixelY-pixelH),
            new Vector2(pixelX+pixelW, 1-pixelY-pixelH),
            new Vector2(pixelX, 1-pixelY),
            new Vector2(pixelX+pixelW, 1-pixelY)
        };

        // Unity's MeshFilter.mesh gives this object its own mesh instance, so the UV change does
        // not alter a shared asset.
        GetComponent<MeshFilter>().mesh.uv = u;

        // Animate passes false so its tick count survives; Awake passes true.
        if (resetSubFrame) {
            subFrame = 0;
        }
    }

    //push a new animation. if defaultAnim <> anim && "restart", restart the animation
    public void SetAnim (int animation, bool restart) {
        // An index that is out of range or points to a null entry is ignored.
        if (animation < animations.Length && animation > -1 && animations[animation] != null) {
            // Switching to another animation always restarts it. Asking for the current one
            // restarts it only with restart set; otherwise it carries on.
            if (anim != animation) {    
                frame = 0;
                subFrame = 0;
            }
            if (anim == animation && restart) {
                frame = 0;
                subFrame = 0;
            }
            anim = animation;
            // Clearing stopped also resumes a sprite frozen by Stop.
            stopped = false;
            if (sendAnimation != null) {
                sendAnimation.anim = anim;
                sendAnimation.stopped = false;
            }
        }
    }

    public void SetAnimFind (string name, bool restart) {
        // Linear search where the first name that matches wins. With no match, nothing changes.
        for (int i = 0; i < animations.Length; i++) {
            if (animations[i] != null && animations[i].name == name) {
                if (anim != i) {    
                    frame = 0;
                    subFrame = 0;
                }
                if (anim == i && restart) {
                    frame = 0;
                    subFrame = 0;
                }
                anim = i;
                stopped = false;
                if (sendAnimation != null) {
                    sendAnimation.anim = anim;
                    sendAnimation.stopped = false;
                }
                break;
            }
        }
    }

    //go to the next animation frame and adjust uv by calling SetGfxFrame
    public void Animate () {
        // Reset on every call, so only a destroy reached during this tick removes the object.
        markedForDestroy = false;
        // anim, which defaults to 0, is used directly as an index, so animations must contain it.
        if (!stopped && animations[anim] != null) {
            subFrame++;
            // E.g. with interval 2, subFrame goes 1, 2 and then 3, so frame advances on the third
            // tick.
            if (subFrame > animations[anim].interval){
                frame += 1;
                subFrame = 0;

                if (frame == animations[anim].spawnFrame && animations[anim].spawn != null) {
                    GameObject spawn = Instantiate(animations[anim].spawn, transform.position, transform.rotation);
                    // The spawned object takes this sprite's position and rotation and is parented
                    // to the hierarchy root.
                    spawn.transform.parent = transform.root;
                }
            }
            //catch after animation behavior
            if (frame > animations[anim].frames.Length-1) {
                // Stop sets frame to the last index, and each later advance lands here again, so
                // the last frame holds. gotoanimX restarts animation afterX at frame 0, and the
                // lines below then use that animation. For destroy, frame 0 is shown first.
                frame = 0;
                if (animations[anim].after == Afters.stop) {
                    frame = animations[anim].frames.Length-1;
                }
                if (animations[anim].after == Afters.gotoframeX) {
                    frame = animations[anim].afterX;
                    if (frame == animations[anim].spawnFrame && animations[anim].spawn != null) {
                        GameObject spawn = Instantiate(animations[anim].spawn, transform.position, transform.rotation);
                        spawn.transform.parent = transform.root;
                    }
                }
                if (animations[anim].after == Afters.gotoanimX) {
                    SetAnim(animations[anim].afterX, true);
                }
                else if (animations[anim].after == Afters.destroy) {
                    markedForDestroy = true;
                }
            }
            // Skips the UV update when afterX points outside frames.
            if (frame > -1 && frame < animations[anim].frames.Length) {
                SetGfxFrame(animations[anim].frames[frame], animations[anim].flipX, animations[anim].flipY, false);
            }

        }
        
        // Runs even while stopped, so the receiver keeps getting the current state.
        if (sendAnimation != null) {
            sendAnimation.anim = anim;
            sendAnimation.frame = frame;
            sendAnimation.subFrame = subFrame;
        }

        if (markedForDestroy) {
            // Unity destroys the object at the end of the frame, not at once.
            Destroy(gameObject);
        }
    }

    public void Stop () {
        // Freezes on the current frame; Animate still runs but no longer advances it.
        stopped = true;
        if (sendAnimation != null) {
            sendAnimation.stopped = true;
        }
    }

    public bool isFlipX () {
        // Applies globalFlipX the same way SetGfxFrame does, so the result matches what is drawn.
        // isFlipY has no global inversion.
        tempFlipX = animations[anim].flipX;
        if (globalFlipX) {
            tempFlipX = !tempFlipX;
        }

        return tempFlipX;
    }

    public bool isFlipY () {
        return animations[anim].flipY;
    }

    public bool isActive () {
        temp = false;
        // The range is inclusive, e.g. activeStart 2 and activeEnd 4 are true for frames 2, 3 and
        // 4.
        if (frame >= animations[anim].activeStart && frame <= animations[anim].activeEnd) {
            temp = true;
        }

        return temp;
    }
}
