/*
 * Stand-in for the native ARWrapper marker tracker that EVARWrapperNative imports. It counts the
 * markers added (ArUco board descriptions and natural marker images, each its own list) and the
 * camera frames it is fed, and keeps the marker type in use; it finds no marker in the pictures:
 * the host says where marker i is seen (hostMarkerFound) or that it is lost (hostMarkerLost).
 * Marker i is detected while the tracker runs, has had a camera frame, has a marker i of the type
 * in use and the host sees it. A pose keeps its last value once lost.
 */
#include <stddef.h>

#define MAX_MARKERS 256

typedef struct { int known, found; double pos[3]; double rot[4]; } Pose;  /* rot: w, x, y, z */

static int arucoCount;
static int naturalCount;
static int markerType;  /* 0 ArUco, 1 natural */
static int running;
static long frames;
static Pose poses[MAX_MARKERS];

static Pose *pose(int i) { return i >= 0 && i < MAX_MARKERS ? &poses[i] : NULL; }

void addArucoMarker(const unsigned char *yaml, int length)
{
    if (arucoCount < MAX_MARKERS && yaml != NULL && length >= 0) arucoCount++;
}

void addNaturalMarker(int width, int height, const unsigned char *pixels)
{
    if (naturalCount < MAX_MARKERS && width >= 0 && height >= 0 && pixels != NULL) naturalCount++;
}

void clearArucoMarkers(void) { arucoCount = 0; }

void clearNaturalMarkers(void) { naturalCount = 0; }

void setMarkerType(int type) { markerType = type; }

int getMarkersCount(void) { return markerType == 0 ? arucoCount : naturalCount; }

void startThread(void) { running = 1; frames = 0; }

void updateTexture(int width, int height, const unsigned char *pixels)
{
    if (running && width > 0 && height > 0 && pixels != NULL) frames++;
}

void release(void)
{
    running = 0;
    frames = 0;
    clearArucoMarkers();
    clearNaturalMarkers();
}

int isBoardDetected(int i)
{
    Pose *p = pose(i);
    return running && frames > 0 && i < getMarkersCount() && p != NULL && p->found;
}

double getXPos(int i) { Pose *p = pose(i); return p ? p->pos[0] : 0; }
double getYPos(int i) { Pose *p = pose(i); return p ? p->pos[1] : 0; }
double getZPos(int i) { Pose *p = pose(i); return p ? p->pos[2] : 0; }
double getWRot(int i) { Pose *p = pose(i); return p && p->known ? p->rot[0] : 1; }
double getXRot(int i) { Pose *p = pose(i); return p ? p->rot[1] : 0; }
double getYRot(int i) { Pose *p = pose(i); return p ? p->rot[2] : 0; }
double getZRot(int i) { Pose *p = pose(i); return p ? p->rot[3] : 0; }

/* The host's part: what the camera sees. */
void hostMarkerFound(int i, double x, double y, double z, double qw, double qx, double qy, double qz)
{
    Pose *p = pose(i);
    if (p == NULL) return;
    p->known = p->found = 1;
    p->pos[0] = x; p->pos[1] = y; p->pos[2] = z;
    p->rot[0] = qw; p->rot[1] = qx; p->rot[2] = qy; p->rot[3] = qz;
}

void hostMarkerLost(int i)
{
    Pose *p = pose(i);
    if (p != NULL) p->found = 0;
}
