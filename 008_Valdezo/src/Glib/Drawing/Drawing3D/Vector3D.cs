using System;
using Valdezo.Glib.Drawing.Drawing3D;

namespace Valdezo.Glib.Drawing.Drawing3D{

	public struct Vector3D{
		private float x;
		private float y;
		private float z;

		public Vector3D(float x, float y, float z){
			this.x=x;
			this.y=y;
			this.z=z;
		}

		public Vector3D(Point3DF point){
			this.x=point.X;
			this.y=point.Y;
			this.z=point.Z;
		}

		public float X{
			set{this.x=value;}
			get{return x;}
		}
		public float Y{
			set{this.y=value;}
			get{return y;}
		}
		public float Z{
			set{this.z=value;}
			get{return z;}
		}

		public bool IsEmpty{
			get{
				return x==0 && y==0 && z==0;
			}
		}

		public double Length{
			get{
				return Math.Sqrt(Math.Pow(x,2)+Math.Pow(y,2)+Math.Pow(z,2));
			}
		}
		public override string ToString(){
			return "{X="+x.ToString()+",Y="+y.ToString()+",Z="+z.ToString()+"}";
		}

		public bool Equals(object obj){
			if (!(obj is Vector3D)){return false;}
			Vector3D vect=(Vector3D)obj;
			return ((this.x==vect.X)&&(this.y==vect.Y)&&(this.z==vect.Z));
		}
		/* ------------------------------------------[ Add(v) ]-- */
		//	v
		//
		//	vector to add to this one
		//
		/* Add another vector to this one */
		public void Add(Vector3D v){
			this.x+=v.X; this.y+=v.Y; this.z+=v.Z;
		}

		/* ------------------------------------------[ Sub(v) ]-- */
		//	v
		//
		//	vector to subtract
		//
		/* Subtract vector by this one */
		public void Sub(Vector3D v){
			this.x-=v.X; this.y-=v.Y; this.z-=v.Z;
		}

		/* ---------------------------------------[ Scale(s) ]-- */
		//	s
		//
		//	scalar value
		//
		/* Scale vector by this one */
		public void Scale(float s){
			this.x*=s; this.y*=s; this.z*=s;
		}

		/* ------------------------------[ Angle(v) returns t ]-- */
		//	v
		//
		//	vector used in computation
		//
		//	t
		//
		//	The angle between this vector and v vector
		//
		/* First it normalize sthis vector and v vector then c
		 * alculate the angle between this vector and input v vector */
		public double Angle(Vector3D v){
			Vector3D v1=v;
			Vector3D v2=v;
			v1.Normalize(this);
			v2.Normalize(v);
			return Math.Acos(v1.Dot(v2));
		}

		/* ---------------------------[ Dot(v) returns N.A. ]-- */
		//	v
		//
		//  	vector used in computation
		//
		//	N.A
		//
		//	The dot product between this vector and v vector
		//
		/* Calculate the dot product between this vector and v vector*/
		public float Dot(Vector3D v){
			return this.x*v.X+y*v.Y+z*v.Z;
		}

		/* ---------------------------[ normalize(v) ]-- */
		//	v
		//
		//  	vector used in computation
		//
		/* Normalize this vector by v vector */
		public void Normalize(Vector3D v){
			this.x=v.X/(float)v.Length;
			this.y=v.Y/(float)v.Length;
			this.z=v.Z/(float)v.Length;
		}

		/* ---------------------------[ normalize() ]-- */
		//
		/* Normalize this vector. */
		public void Normalize(){
			float len=(float)this.Length;
			this.x/=len;
			this.y/=len;
			this.z/=len;
		}

		/* --------------------------[ magnitude() returns m (float) ]-- */
		//	m
		//
		/* Return the value of vector length (square root of sum of squares) */
		public float Magnitude(){
			return (float) Math.Sqrt(Math.Pow(x,2)+Math.Pow(y,2)+Math.Pow(z,2));
		}

		/* ------------------[ TransformVector3D(matrix) returns v (Vector3D) ]-- */
		//	matrix
		//
		//  	matrix to use in transformation
		//
		//	v
		//
		//  	Vector3D transformed
		//
		/* Transform this vector by matrix, and return new Vector3D */
		public Vector3D TransformVector3D(Matrix3D matrix){
			Matrix3D v=new Matrix3D(this.X,this.Y,this.Z,1f,0f,0f,0f,0f,0f,0f,0f,0f,0f,0f,0f,0f);
			v.Multiply(matrix);
			return new Vector3D(v.Elements[0],v.Elements[1],v.Elements[2]);
		}

		/* -----------[ static Cross(vect1,vect2) returns v (Vector3D) ]-- */
		//	vect1
		//
		//  	First vertex
		//
		//	vect2
		//
		//  	Second vertex
		//
		//	v
		//
		//  	Resulting vertex
		//
		/* Return cross product of the two input vectors */
		public static Vector3D Cross(Vector3D v1, Vector3D v2){
			return new Vector3D(v1.Y*v2.Z-v1.Z*v2.Y,v1.Z*v2.X-v1.X*v2.Z,v1.X*v2.Y-v1.Y*v2.X);
		}
	}
}
