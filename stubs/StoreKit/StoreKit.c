/* Stand-in for the native StoreKit plug-in behind IAPUtils' DllImport("__Internal") (absent here): hands each call to the managed StoreKitStandIn. */
typedef void (*call_fn)(const char *call, const char *a, const char *b, const char *c, const char *d);
static call_fn managed;

void storekit_standin_bind(call_fn fn) { managed = fn; }

void requestProductsData(const char *ids, const char *obj, const char *ok, const char *fail) { if (managed) managed("requestProductsData", ids, obj, ok, fail); }

void payTheProduct(const char *id, const char *obj, const char *ok) { if (managed) managed("payTheProduct", id, obj, ok, 0); }

void restore(const char *obj, const char *ok) { if (managed) managed("restore", 0, obj, ok, 0); }
