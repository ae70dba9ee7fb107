/*
 * Renders the sprite through its own lazily created material, built from the grey shader and the
 * atlas texture.
 */
using UnityEngine;

public class UISpriteGrey : UISprite
{
    const string SHADER_NAME = "Unlit/Transparent Grey";

    Shader mShader;
    Material mDynamicMat;

    public override Material material
    {
        get
        {
            if ( mDynamicMat == null )
            {
                if ( mShader == null )
                {
                    mShader = Shader.Find( SHADER_NAME );
                }
                mDynamicMat = new Material( mShader );
                // DontSave keeps this runtime-only material from being saved with the scene.
                mDynamicMat.hideFlags = HideFlags.DontSave;
                mDynamicMat.mainTexture = atlas.texture;
            }
            return mDynamicMat;
        }
    }

    public override Shader shader
    {
        get
        {
            if ( mShader == null )
            {
                // Reads the shader from the grey material, creating that material first if needed.
                mShader = material.shader;
            }
            return mShader;
        }

        // Assignments are ignored.
        set
        {
        }
    }
}
