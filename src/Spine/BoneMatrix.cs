/*
 * 2D affine transform for a Spine bone. The first column is a and c, the second is b and d, and x
 * and y are the translation. The constructors build a bone's local matrix from its rotation, shear
 * and scale. CalculateSetupWorld combines each local matrix with its parent's world matrix through
 * GetInheritedInternal, following the bone's transform mode. TransformMatrix composes two
 * matrices.
 */
using System;
namespace Spine {
public struct BoneMatrix {
	public float a, b, c, d, x, y;

	/// <summary>
	/// The X axis is turned by rotation plus shearX and scaled by scaleX. The Y axis is at rotation
	/// plus 90 plus shearY, scaled by scaleY. With rotation 90, scaleX 2 and no shear this gives
	/// a=0, c=2, b=-1, d=0.
	/// </summary>
	public BoneMatrix (BoneData boneData) {
		float rotationY = boneData.rotation + 90 + boneData.shearY;
		float la = MathUtils.CosDeg(boneData.rotation + boneData.shearX) * boneData.scaleX;
		float lb = MathUtils.CosDeg(rotationY) * boneData.scaleY;
		float lc = MathUtils.SinDeg(boneData.rotation + boneData.shearX) * boneData.scaleX;
		float ld = MathUtils.SinDeg(rotationY) * boneData.scaleY;

		this.a = la;
		this.c = lc;
		this.b = lb;
		this.d = ld;
		this.x = boneData.x;
		this.y = boneData.y;
	}

	public BoneMatrix (Bone bone) {
		float rotationY = bone.rotation + 90 + bone.shearY;
		float la = MathUtils.CosDeg(bone.rotation + bone.shearX) * bone.scaleX;
		float lb = MathUtils.CosDeg(rotationY) * bone.scaleY;
		float lc = MathUtils.SinDeg(bone.rotation + bone.shearX) * bone.scaleX;
		float ld = MathUtils.SinDeg(rotationY) * bone.scaleY;

		this.a = la;
		this.c = lc;
		this.b = lb;
		this.d = ld;
		this.x = bone.x;
		this.y = bone.y;
	}

	/// <summary>
	/// Recurses up to the root, so each call rebuilds every ancestor's world matrix. A null bone
	/// yields a matrix with every field zero.
	/// </summary>
	static public BoneMatrix CalculateSetupWorld(BoneData boneData) {
		if (boneData == null) return new BoneMatrix();

		// A root's world matrix equals its local matrix, because GetInheritedInternal returns new
		// BoneMatrix(boneData) when there is no parent.
		if (boneData.parent == null)//root bone
			return GetInheritedInternal(boneData, new BoneMatrix());

		var parentMatrix = CalculateSetupWorld(boneData.parent);
		var newMatrix = GetInheritedInternal(boneData, parentMatrix);
		return newMatrix;
	}

	static BoneMatrix GetInheritedInternal (BoneData boneData, BoneMatrix parentMatrix) {
		var parent = boneData.parent;

		if (parent == null) return new BoneMatrix(boneData);

		var pa = parentMatrix.a;
		var pb = parentMatrix.b;
		var pc = parentMatrix.c;
		var pd = parentMatrix.d;

		BoneMatrix resultMatrix = new BoneMatrix();
		// The bone's local position is mapped through the parent's linear part, then offset by the
		// parent's position.
		resultMatrix.x = pa * boneData.x + pb * boneData.y + parentMatrix.x;
		resultMatrix.y = pc * boneData.x + pd * boneData.y + parentMatrix.y;

		switch (boneData.transformMode) {
			case TransformMode.Normal:
				float rotationY = boneData.rotation + 90 + boneData.shearY;
				float la = MathUtils.CosDeg(boneData.rotation + boneData.shearX) * boneData.scaleX;
				float lb = MathUtils.CosDeg(rotationY) * boneData.scaleY;
				float lc = MathUtils.SinDeg(boneData.rotation + boneData.shearX) * boneData.scaleX;
				float ld = MathUtils.SinDeg(rotationY) * boneData.scaleY;

				resultMatrix.a = pa * la + pb * lc;
				resultMatrix.b = pa * lb + pb * ld;
				resultMatrix.c = pc * la + pd * lc;
				resultMatrix.d = pc * lb + pd * ld;
				break;

			// The parent's rotation, scale and shear are ignored; only the position computed above
			// is inherited.
			case TransformMode.OnlyTranslation:
				float rotationY2 = boneData.rotation + 90 + boneData.shearY;

				resultMatrix.a = MathUtils.CosDeg(boneData.rotation + boneData.shearX) * boneData.scaleX;
				resultMatrix.b = MathUtils.CosDeg(rotationY2) * boneData.scaleY;
				resultMatrix.c = MathUtils.SinDeg(boneData.rotation + boneData.shearX) * boneData.scaleX;
				resultMatrix.d = MathUtils.SinDeg(rotationY2) * boneData.scaleY;
				break;

			case TransformMode.NoRotationOrReflection: {
					// s starts as the squared length of the parent's X axis. When it is not tiny,
					// the Y axis is rebuilt perpendicular to the X axis with the same absolute
					// determinant, which drops skew and reflection. prx is the parent's angle,
					// subtracted from the bone's rotation below.
					float s = pa * pa + pc * pc;
					float prx;
					if (s > 0.0001f) {
						s = Math.Abs(pa * pd - pb * pc) / s;
						pb = pc * s;
						pd = pa * s;
						prx = MathUtils.Atan2(pc, pa) * MathUtils.radDeg;
					} else {
						pa = 0;
						pc = 0;
						prx = 90 - MathUtils.Atan2(pd, pb) * MathUtils.radDeg;
					}

					float ra = boneData.rotation + boneData.shearX - prx;
					float rc = boneData.rotation + boneData.shearY - prx + 90;
					float lax = MathUtils.CosDeg(ra) * boneData.scaleX;
					float lbx = MathUtils.CosDeg(rc) * boneData.scaleY;
					float lcx = MathUtils.SinDeg(ra) * boneData.scaleX;
					float ldx = MathUtils.SinDeg(rc) * boneData.scaleY;
					resultMatrix.a = pa * lax - pb * lcx;
					resultMatrix.b = pa * lbx - pb * ldx;
					resultMatrix.c = pc * lax + pd * lcx;
					resultMatrix.d = pc * lbx + pd * ldx;
				}
				break;

			case TransformMode.NoScale:
			case TransformMode.NoScaleOrReflection: {
					float cos = MathUtils.CosDeg(boneData.rotation);
					float sin = MathUtils.SinDeg(boneData.rotation);
					// za and zc are the bone's rotation direction mapped through the parent. They
					// are scaled to unit length to drop the parent's scale, unless that length is
					// 0.00001 or less.
					float za = (pa * cos + pb * sin);
					float zc = (pc * cos + pd * sin);
					float s = (float)Math.Sqrt(za * za + zc * zc);
					if (s > 0.00001f)
						s = 1 / s;
					za *= s;
					zc *= s;
					s = (float)Math.Sqrt(za * za + zc * zc);
					float r = MathUtils.PI / 2 + MathUtils.Atan2(zc, za);
					float zb = MathUtils.Cos(r) * s;
					float zd = MathUtils.Sin(r) * s;
					float lax = MathUtils.CosDeg(boneData.shearX) * boneData.scaleX;
					float lbx = MathUtils.CosDeg(90 + boneData.shearY) * boneData.scaleY;
					float lcx = MathUtils.SinDeg(boneData.shearX) * boneData.scaleX;
					float ldx = MathUtils.SinDeg(90 + boneData.shearY) * boneData.scaleY;
					// Under NoScale, a parent with a negative determinant keeps its reflection by
					// flipping the Y axis. NoScaleOrReflection skips this step.
					if (boneData.transformMode != TransformMode.NoScaleOrReflection
						&& pa * pd - pb * pc < 0) {
						zb = -zb;
						zd = -zd;
					}
					resultMatrix.a = za * lax + zb * lcx;
					resultMatrix.b = za * lbx + zb * ldx;
					resultMatrix.c = zc * lax + zd * lcx;
					resultMatrix.d = zc * lbx + zd * ldx;
				}
				break;
		}

		return resultMatrix;
	}

	/// <summary>
	/// Returns this times local: local is applied first, then this. So
	/// parentWorld.TransformMatrix(childLocal) gives the child's world matrix.
	/// </summary>
	public BoneMatrix TransformMatrix (BoneMatrix local) {
		return new BoneMatrix() {
			a = this.a * local.a + this.b * local.c,
			b = this.a * local.b + this.b * local.d,
			c = this.c * local.a + this.d * local.c,
			d = this.c * local.b + this.d * local.d,
			x = this.a * local.x + this.b * local.y + this.x,
			y = this.c * local.x + this.d * local.y + this.y,
		};
	}
}
}
