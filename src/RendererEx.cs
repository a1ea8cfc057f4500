/*
 * Plain data holder pairing a renderer with a shader.
 */
using UnityEngine;

public class RendererEx 
{
	public Renderer renderer;
	public Shader shader;
}
