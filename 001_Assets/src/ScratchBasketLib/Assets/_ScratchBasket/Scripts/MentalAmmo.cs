/*
 * Flies an answer object toward a target and draws a ghost trail behind it. The MentalAmmunition
 * constructor records the start pose and builds world-space quads with texture coordinates from
 * three child answer meshes. It also registers DoRenderFrame on G.onPostRenderDelegate. DoFrame
 * must be called every frame: it moves the object, and on completion it unregisters the renderer
 * and returns true. MentalAmmo has no members.
 */
using UnityEngine;

public class MentalAmmo {

	public MentalAmmo() {

	}
	
}

internal class MentalAmmunition {
	protected GameObject currAnswerRoot;
	protected Vector3 origAnswerRoot;
	protected Vector3 origAnswerScale;
	protected Vector3 target;
	protected Vector3 targetScale;
	protected float duration;
	protected float startTime;
	protected MATextureData matd;

	/// <summary>
	/// The inline shader alpha-blends, always passes the depth test, skips culling and depth
	/// writes, and multiplies _MentalAmmoTex by the vertex color.
	/// </summary>
	protected Material MentalAmmoMaterial = new Material( "Shader \"Hidden/MentalAmmo\" {SubShader {    Pass {        Blend SrcAlpha OneMinusSrcAlpha        ZTest Always Cull Off ZWrite Off        BindChannels        {            Bind \"Vertex\", vertex            Bind \"TexCoord\", texcoord            Bind \"Color\", color        }        SetTexture [_MentalAmmoTex] { combine texture * primary }    }}}" );

	public MentalAmmunition(GameObject _answerRoot, Vector3 _target, float _duration) {
		_MentalAmmunition( _answerRoot, _target, _duration );
	}

	public bool DoFrame() {
		return( _DoFrame() );
	}

	protected void _MentalAmmunition(GameObject _answerRoot, Vector3 _target, float _duration) {
		currAnswerRoot = _answerRoot;
		origAnswerRoot = currAnswerRoot.transform.position;
		origAnswerScale = currAnswerRoot.transform.localScale;
		target = _target;
		// The target scale equals the original, so the scale lerp leaves the size unchanged.
		targetScale = origAnswerScale;
		duration = _duration;
		startTime = Time.time;

		GameObject[] answers = new GameObject[3];
		// Expects children named Answer1, Answer2 and Answer3 under the root.
		answers[0] = currAnswerRoot.transform.FindChild( "Answer1" ).gameObject;
		answers[1] = currAnswerRoot.transform.FindChild( "Answer2" ).gameObject;
		answers[2] = currAnswerRoot.transform.FindChild( "Answer3" ).gameObject;
		
		matd = new MATextureData();
		matd.startCenter = currAnswerRoot.transform.position;
		matd.currCenter = currAnswerRoot.transform.position;
		matd.startAlpha = 0.25f;
		matd.endAlpha = 0f;
		matd.lifespan = 1.0f;
		for( int i=0; i<3; i++ ) {
			MeshFilter mf = (MeshFilter)answers[i].GetComponent( typeof(MeshFilter) );
			if( mf!=null ) {
				// convert the edges into world space points
				matd.vul[i] = answers[i].transform.TransformPoint( mf.mesh.vertices[2] );
				matd.vur[i] = answers[i].transform.TransformPoint( mf.mesh.vertices[3] );
				matd.vll[i] = answers[i].transform.TransformPoint( mf.mesh.vertices[0] );
				matd.vlr[i] = answers[i].transform.TransformPoint( mf.mesh.vertices[1] );
				
				Renderer rend = (Renderer)answers[i].GetComponent( typeof(Renderer) );
				// The texture is shared, so the last answer with a mesh decides the texture used
				// for all three quads.
				matd.texture = rend.material.mainTexture;
				Vector2 textureOffset = rend.material.mainTextureOffset;
				Vector2 textureScale = rend.material.mainTextureScale;
				// UVs follow the material tiling: scale (0.5,1) with offset (0.5,0) gives ul
				// (0.5,1), ur (1,1), ll (0.5,0) and lr (1,0).
				matd.tul[i] = new Vector2( 0, 0 + textureScale.y ) + textureOffset;
				matd.tur[i] = new Vector2( 1*textureScale.x, 0 + textureScale.y ) + textureOffset;
				matd.tll[i] = new Vector2( 0, 0 ) + textureOffset;
				matd.tlr[i] = new Vector2( 1*textureScale.x, 0 ) + textureOffset;
			}
		}

		G.onPostRenderDelegate += DoRenderFrame;
	}

	protected bool _DoFrame() {
		float p = (Time.time - startTime)/duration;
		if( p<0f ) {
			p = 0f;
		}
		if( p>1f ) {
			p = 1f;
		}
		
		// Eased so the move starts slowly and speeds up: p 0 gives about 0.001 of the way, p 0.5
		// about 0.095, and p 1 the full distance.
		currAnswerRoot.transform.position = Vector3.Lerp( origAnswerRoot, target, Mathf.Pow( p*0.75f+0.25f, 5f ) );
		currAnswerRoot.transform.localScale = Vector3.Lerp( origAnswerScale, targetScale, p );

		// The renderer is removed before true is returned, so no trail is drawn after arrival.
		if( p==1f ) {
			G.onPostRenderDelegate -= DoRenderFrame;
			return( true );
		}
		return( false );
	}

	protected void DoRenderFrame() {
		if( currAnswerRoot!=null ) {
			// Draws 100 copies per frame. Copy j sits j/100 of the way from the current position
			// back to the start, and each copy has alpha 0.05, so overlapping copies build a
			// denser streak.
			for( int j=0; j<100; j++ ) {
				Vector3 diff = matd.startCenter - currAnswerRoot.transform.position;

				matd.currCenter = currAnswerRoot.transform.position + diff*((float)j/100f);

				MATextureData m = matd;
				for( int i=0; i<3; i++ ) {
					Vector3 delta = m.currCenter - m.startCenter;
					Shader.SetGlobalTexture( "_MentalAmmoTex", m.texture );
					if( MentalAmmoMaterial.SetPass( 0 ) ) {
						GL.Begin( GL.TRIANGLE_STRIP );
						GL.Color( new Color( 1f, 1f, 1f, 0.05f ) );
						
						Vector3 vul = m.vul[i] + delta;
						Vector3 vur = m.vur[i] + delta;
						Vector3 vll = m.vll[i] + delta;
						Vector3 vlr = m.vlr[i] + delta;

						float scale = Mathf.Lerp(1f, 0.5f, ((float)j)/100f);
						scale = 1f;
						vul = ( vul - m.startCenter )* scale + m.startCenter;
						vur = ( vur - m.startCenter )* scale + m.startCenter;
						vll = ( vll - m.startCenter )* scale + m.startCenter;
						vlr = ( vlr - m.startCenter )* scale + m.startCenter;
						
						// The corner order ul, ur, ll, lr makes the strip's two triangles cover
						// the quad.
						GL.TexCoord2( m.tul[i].x, m.tul[i].y );
						GL.Vertex3( vul.x,vul.y,vul.z );
						GL.TexCoord2( m.tur[i].x, m.tur[i].y );
						GL.Vertex3( vur.x,vur.y,vur.z );	
						GL.TexCoord2( m.tll[i].x, m.tll[i].y );
						GL.Vertex3( vll.x,vll.y,vll.z );
						GL.TexCoord2( m.tlr[i].x, m.tlr[i].y );
						GL.Vertex3( vlr.x,vlr.y,vlr.z );

						GL.End ();
					}
				}
			}
		}
	}
}
