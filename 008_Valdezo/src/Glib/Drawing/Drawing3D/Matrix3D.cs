/*
 * Holds a 4x4 float matrix as a row-major array of 16 values and builds 3D transforms by
 * multiplying rotation, scale or translation matrices into it. Each transform method builds its
 * own matrix and passes it to SetMatrix. SetMatrix either copies it into an all-zero matrix or
 * multiplies it in on the right (Append) or left (Prepend) through Multiply. A new or Reset matrix
 * is all zeros, not identity, so the first transform replaces it outright.
 */
using System;
using System.Drawing.Drawing2D;
using Valdezo.Glib.Drawing.Drawing3D;

namespace Valdezo.Glib.Drawing.Drawing3D{
	public sealed class Matrix3D:IDisposable{
		#region Internal State
			private const int multiplier=4;
			float[] matrix;
		#endregion
		#region Constructors
		public Matrix3D(){
			matrix=new float[multiplier*multiplier];
		}

		/// <summary>
		/// Arguments are given row by row, with mRC meaning row R, column C.
		/// </summary>
		public Matrix3D(float m00,float m01,float m02,float m03,float m10,float m11,float m12,float m13,
		                float m20,float m21,float m22,float m23,float m30,float m31,float m32,float m33):this(){
			matrix[0]=m00;
			matrix[1]=m01;
			matrix[2]=m02;
			matrix[3]=m03;
			matrix[4]=m10;
			matrix[5]=m11;
			matrix[6]=m12;
			matrix[7]=m13;
			matrix[8]=m20;
			matrix[9]=m21;
			matrix[10]=m22;
			matrix[11]=m23;
			matrix[12]=m30;
			matrix[13]=m31;
			matrix[14]=m32;
			matrix[15]=m33;
		}

		public Matrix3D(float[] v):this(){
			// Copies exactly the first 16 values and ignores any after them; a null or shorter
			// array makes Array.Copy throw.
			Array.Copy(v,matrix,16);
		}
		#endregion

		#region Properties
		public float[] Elements{
			// Returns the live array, so writes through it change this matrix.
			get{return matrix;}
		}

		public bool IsIdentity{
			get{
				for(int i=0;i<16;i++){
					// Indices where i%5==0 are 0, 5, 10 and 15, the diagonal of a row-major 4x4.
					if(this.matrix[i]!=(i%5==0?1f:0f)){
						return false;
					}
				}
				return true;
			}
		}

		public bool IsEmpty{
			get{
				for(int i=0;i<16;i++){
					if(matrix[i]!=0){
						return false;
					}
				}
				return true;
			}
		}
		#endregion

		#region Methods
		/* Multiply m1 and m2, return the value of multiplying*/
		public static Matrix3D Mul(Matrix3D m1,Matrix3D m2){
			// Result is m1*m2: element (i1, i2) is row i1 of m1 dotted with column i2 of m2;
			// unlike Multiply, values are not passed through Defuzz.
			float[] cmat=new float[multiplier*multiplier];
			float value=0f;
			float[] mrow=new float[multiplier];
			float[] mcolumn=new float[multiplier];
			int index=0;

			for(int i1=0;i1<multiplier;i1++){
				m1.GetRow(i1,ref mrow);
				for(int i2=0;i2<multiplier;i2++){
					value=0;
					m2.GetColumn(i2,ref mcolumn);
					for(int i3=0;i3<multiplier;i3++){
						value+=mrow[i3]*mcolumn[i3];
					}
					cmat[index++]=value;
				}
			}
			return new Matrix3D(cmat);
		}

		/* Return the elements in the passed column as reference (if use ref)*/
		private void GetColumn(int cindex,ref float[] values){
			int index=0;
			for(int i=0;i<multiplier;i++){
				// Column elements sit one row apart, e.g. column 1 reads indices 1, 5, 9 and 13.
				index=cindex+i*multiplier;
				values[i]=matrix[index];
			}
		}

		/* Return the elements in passed row as reference (if use ref) */
		private void GetRow(int rindex,ref float[] values){
			Array.Copy(matrix,rindex*multiplier,values,0,multiplier);
		}

		/* Set this matrix to indenity matrix*/
		private void SetIndentity(){
			int index=0;
			for(int rindex=0;rindex<multiplier;rindex++){
				for(int cindex=0;cindex<multiplier;cindex++){
					if(rindex==cindex){
						matrix[index++]=1.0f;
					}
					else
					{
						matrix[index++]=0.0f;
					}
				}
			}			
		}

		/* Set the value of this matrix depending upon the passed parameter (order) */
		private void SetMatrix(Matrix3D m,MatrixOrder order){
			// An all-zero matrix has nothing to combine with, so the new transform is taken as it
			// is.
			if(IsEmpty){
				Array.Copy(m.Elements,matrix,16);
				return;
			}
			if(order==MatrixOrder.Append){
				Multiply(m);
				return;
			}
			// Prepend: m becomes m*this, then its elements replace this matrix.
			m.Multiply(this);
			Array.Copy(m.Elements,matrix,16);
		}

		public void Multiply(Matrix3D m){
			Multiply(m,MatrixOrder.Append);
		}

		public void Multiply(Matrix3D m, MatrixOrder order){
			float value=0f;
			float[] mrow=new float[multiplier];
			float[] mcolumn=new float[multiplier];
			int index=0;
			float[] cmat=new float[multiplier*multiplier];

			// Append computes this*m and Prepend computes m*this; sums go into cmat and are copied
			// at the end so rows still being read are not overwritten.
			for(int r=0;r<multiplier;r++){
				if(order==MatrixOrder.Append){
					GetRow(r,ref mrow);
				}
				else{
					m.GetRow(r,ref mrow);
				}
				for(int c=0;c<multiplier;c++){
					value=0f;
					if(order==MatrixOrder.Append){
						m.GetColumn(c,ref mcolumn);
					}
					else{
						GetColumn(c,ref mcolumn);
					}
					for(int t=0;t<multiplier;t++){
						value=value+1.0f*mrow[t]*mcolumn[t];
					}
					cmat[index++]=GraphicsUtil.Defuzz(value);
				}
			}
			Array.Copy(cmat,matrix,16);
		}

		public void Reset(){
			// Clears to all zeros rather than identity, so SetMatrix treats the next transform as
			// the whole matrix.
			Array.Clear(matrix,0,matrix.Length);
		}

		public void RotateX(float angle){
			RotateX(angle,MatrixOrder.Append);
		}

		public void RotateX(float angle, MatrixOrder order){
			// Angle is in radians, as Math.Cos and Math.Sin expect.
			float cosA=GraphicsUtil.Defuzz((float)Math.Cos(angle));
			float sinA=GraphicsUtil.Defuzz((float)Math.Sin(angle));
			Matrix3D m=new Matrix3D(
				1f, 0f, 0f, 0f,
				0f, cosA, -sinA, 0f,
				0f, sinA, cosA,  0f,
				0f, 0f, 0f, 1f);
			SetMatrix(m,order);
		}

		public void RotateY(float angle){
			RotateY(angle,MatrixOrder.Append);
		}

		public void RotateY(float angle, MatrixOrder order){
			float cosA=GraphicsUtil.Defuzz((float)Math.Cos(angle));
			float sinA=GraphicsUtil.Defuzz((float)Math.Sin(angle));
			Matrix3D m=new Matrix3D(
				cosA, 0f, sinA, 0f,
				0f,   1f, 0f,   0f,
				-sinA, 0f, cosA, 0f,
				0f, 0f, 0f, 1f);
			SetMatrix(m,order);
		}

		public void RotateZ(float angle){
			RotateZ(angle,MatrixOrder.Append);
		}

		public void RotateZ(float angle, MatrixOrder order){
			float cosA=GraphicsUtil.Defuzz((float)Math.Cos(angle));
			float sinA=GraphicsUtil.Defuzz((float)Math.Sin(angle));
			Matrix3D m=new Matrix3D(
				cosA, -sinA, 0f, 0f,
				sinA, cosA,  0f, 0f,
				0f,   0f,    1f, 0f,
				0f, 0f, 0f, 1f);
			SetMatrix(m,order);
		}

		public void Scale(float scaleX, float scaleY, float scaleZ){
			Scale(scaleX,scaleY,scaleZ,MatrixOrder.Append);
		}

		public void Scale(float scaleX, float scaleY, float scaleZ, MatrixOrder order){
			Matrix3D m=new Matrix3D(
				scaleX, 0f, 0f, 0f,
				0f, scaleY, 0f, 0f,
				0f, 0f, scaleZ, 0f,
				0f, 0f, 0f, 1f);
			SetMatrix(m,order);
		}

		public void Translate(float offsetX, float offsetY, float offsetZ){
			Translate(offsetX,offsetY,offsetZ,MatrixOrder.Append);
		}

		public void Translate(float offsetX, float offsetY, float offsetZ, MatrixOrder order){
			// Offsets go in the bottom row, so they move a point multiplied on the left as a row
			// vector with w=1.
			Matrix3D m=new Matrix3D(
				1f,   0f,   0f,   0f,
				0f,   1f,   0f,   0f,
				0f,   0f,   1f,   0f,
				offsetX, offsetY, offsetZ, 1f);
			SetMatrix(m,order);
		}

		public override string ToString(){
			string str="[";
			for(int i=0;i<matrix.Length;i++){
				// Closes each row of four and opens the next, giving lines like "[a, b, c, d, ]".
				if(i%multiplier==0 && i!=0) {str+="]\n[";}
				str=str+matrix[i].ToString()+", ";
			}
			str+="]";

			return str;
		}

		public override bool Equals(object obj){
			Matrix3D m=obj as Matrix3D;
			if (m==null){return false;}
			for (int i=0;i<16;i++){
				if (matrix[i]!=m.Elements[i]){
					return false;
				}
			}
			return true;
		}

		void IDisposable.Dispose() {
		
		}

		public override int GetHashCode() {
			int hash=17;
			for (int i=0;i<16;i++){
				// Zero is hashed as 0 so that 0f and -0f, which Equals treats as equal, get the
				// same hash.
				hash=unchecked(hash*31+(matrix[i]==0f?0:matrix[i].GetHashCode()));
			}
			return hash;
		}
		#endregion
	}
}
