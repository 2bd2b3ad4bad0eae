/* Stand-in for the app's own native store side: the `_sendToIOS` that IosManager reaches through
   DllImport("__Internal"). It never takes a payment: every purchase is answered unpaid, on a later
   frame, through IosManager.FromIOSMsg. Only a test's own call to store_set_paid may make the next
   answer a paid one. */
#include <stdio.h>

typedef void (*send_fn)(const char *object, const char *method, const char *arg);

static send_fn g_send;
static int g_paid;

void store_init(send_fn send)
{
	g_send = send;
}

void store_set_paid(int paid)
{
	g_paid = paid;
}

void _sendToIOS(const char *data)
{
	char reply[512];
	snprintf(reply, sizeof reply, "%s:%s", g_paid ? "9" : "0", data);
	g_paid = 0;
	if (g_send)
		g_send("IosManager", "FromIOSMsg", reply);
}
